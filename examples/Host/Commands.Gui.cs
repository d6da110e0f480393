using System.Linq;
using UnityEngine;

namespace Host
{
	//   gui <label>                                  a tap on the immediate-mode GUI button of that label (the testers' cheats)
	public partial class Commands
	{
		void Gui(string label)
		{
			if (!GUI.Shown.Contains(label))
			{
				throw new HostCommandException("no GUI button " + label + (GUI.Shown.Count > 0 ? " (shown: " + string.Join(", ", GUI.Shown) + ")" : " (none shown)"));
			}
			GUI.Press(label);
			Settle();
		}
	}
}
