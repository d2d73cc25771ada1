// Stand-in for the Unity engine's GUIStyle and GUISkin (engine not available here): named styles, looked
// up by name in the current skin; nothing about them is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public class GUIStyle
	{
		public string name = "";

		public GUIStyle ()
		{
		}

		public GUIStyle (string styleName)
		{
			name = styleName;
		}

		// A style given by name: the current skin's style of that name (GUI.Button(r, "", "nextBtn")).
		public static implicit operator GUIStyle (string str)
		{
			return GUI.skin.GetStyle (str);
		}
	}

	public class GUISkin : ScriptableObject
	{
		public GUIStyle box = new GUIStyle ("box");
		public GUIStyle button = new GUIStyle ("button");
		public GUIStyle toggle = new GUIStyle ("toggle");
		public GUIStyle label = new GUIStyle ("label");
		public GUIStyle horizontalSlider = new GUIStyle ("horizontalslider");
		// Names asked for that the skin lacks: each gets one blank placeholder style.
		readonly List<GUIStyle> missing = new List<GUIStyle> ();

		static GUISkin defaultSkin;

		// The skin in use when GUI.skin is null.
		internal static GUISkin Default {
			get {
				if (defaultSkin == null) {
					defaultSkin = new GUISkin ();
					defaultSkin.name = "GameSkin";
				}
				return defaultSkin;
			}
		}

		// The built-in styles, by name without regard to case; null when absent.
		public GUIStyle FindStyle (string styleName)
		{
			GUIStyle[] builtIn = { box, button, toggle, label, horizontalSlider };
			foreach (GUIStyle s in builtIn)
				if (s != null && string.Equals (s.name, styleName, StringComparison.OrdinalIgnoreCase))
					return s;
			return null;
		}

		// As FindStyle; a name the skin lacks gives a blank style of that name (a missing piece of
		// art is a placeholder), so the control still draws and is still recorded under that name.
		public GUIStyle GetStyle (string styleName)
		{
			GUIStyle s = FindStyle (styleName);
			if (s != null)
				return s;
			foreach (GUIStyle m in missing)
				if (m.name == styleName)
					return m;
			s = new GUIStyle (styleName);
			missing.Add (s);
			return s;
		}
	}
}
