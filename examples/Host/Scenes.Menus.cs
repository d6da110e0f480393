/*
 * Builds the score screen's tooltip and dare list as child objects under the score view, filling
 * the views' private fields through StandIn.SetField much as a prefab would fill them. The tooltip
 * gets a plain-text panel and a two-item check list. The dare list gets three items.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		// The result's tooltip (its buttons in the prefab call ShowPlainText, ShowCheckList and ShowInvalidPhotoDescription: the host
		// calls them) with the selfie and fireworks checks, and the level's dare list, three dares with their text and check mark
		static void ScoreScreenMenus( ScoreScreenView score )
		{
			GameObject view = Child( score.gameObject, "ScoreScreenTooltip", Vector3.zero );
			ScoreScreenTooltipView tooltip = view.AddComponent<ScoreScreenTooltipView>();
			StandIn.SetField( tooltip, "m_animator", view.AddComponent<Animator>() );
			StandIn.SetField( tooltip, "m_closeButton", Child( view, "CloseButton", Vector3.zero ) );
			StandIn.SetField( tooltip, "m_title", UI<Text>( view, "Title" ) );
			GameObject plain = Child( view, "PlainText", Vector3.zero );
			StandIn.SetField( tooltip, "m_plainTextObject", plain );
			StandIn.SetField( tooltip, "m_plainText", UI<Text>( plain, "Text" ) );
			GameObject checks = Child( view, "CheckList", Vector3.zero );
			StandIn.SetField( tooltip, "m_checkListObject", checks );
			ScoreScreenTooltipView.CheckListItem[] items = new ScoreScreenTooltipView.CheckListItem[2];
			for( int i = 0; i < items.Length; i++ )
			{
				// Index 0 names the item Selfie and index 1 names it Fireworks, so the two slots
				// hold one of each in that order.
				GameObject item = Child( checks, i == 0 ? "Selfie" : "Fireworks", Vector3.zero );
				items[i] = new ScoreScreenTooltipView.CheckListItem { Item = item, CheckMarkImage = Child( item, "CheckMark", Vector3.zero ), DescriptionText = UI<Text>( item, "Description" ) };
			}
			StandIn.SetField( tooltip, "m_checkList", items );
			StandIn.SetField( score, "m_TooltipView", tooltip );

			GameObject list = Child( score.gameObject, "ScoreDareList", Vector3.zero );
			// m_DareListView is set directly, while the tooltip reaches m_TooltipView through
			// StandIn.SetField.
			score.m_DareListView = list.AddComponent<DareListView>();
			DareListView.DareListItem[] dares = new DareListView.DareListItem[3];
			for( int i = 0; i < dares.Length; i++ )
			{
				// Names are one-based, so indices 0 to 2 give Dare1, Dare2 and Dare3.
				GameObject dare = Child( list, "Dare" + ( i + 1 ), Vector3.zero );
				dares[i] = new DareListView.DareListItem { CheckMarkImage = Child( dare, "CheckMark", Vector3.zero ), DescriptionText = UI<Text>( dare, "Description" ) };
			}
			StandIn.SetField( score.m_DareListView, "m_DareListItems", dares );
		}
	}
}
