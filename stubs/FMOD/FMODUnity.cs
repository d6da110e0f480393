// Stand-in for the FMODUnity namespace of the FMOD Studio Unity integration: src only imports it (`using FMODUnity;`),
// so it holds nothing but this empty RuntimeManager, which makes the namespace exist.
namespace FMODUnity
{
	public static class RuntimeManager
	{
	}
}
