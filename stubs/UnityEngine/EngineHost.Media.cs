// Stand-in host hook for audio, animation and rendering statics (the stand-in's own, not the engine's):
// EngineHost.Reset() puts them back to their start values.
namespace UnityEngine
{
	public static partial class EngineHost
	{
		static partial void ResetMedia ()
		{
			AudioListener.ResetStatics ();
			RenderSettings.ResetStatics ();
			QualitySettings.level = QualitySettings.DefaultLevel;
			Gizmos.color = Color.white;
		}
	}
}
