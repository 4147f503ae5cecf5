// The live select (11), the result (115/133) and the movie shop (462): the prefabs their scripts load by name.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The tutorial overlay that the live select, the result and the shops load from Resources ("TortezaTutorial").</summary>
	static void BuildLive(SceneBuilder b)
	{
		Resources.Register("TortezaTutorial", Engine.CreatePrefab("TortezaTutorial", go => b.Add(go, typeof(TortezaTutorial))));
	}
}
