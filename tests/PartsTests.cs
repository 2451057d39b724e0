/*
 * Checks smaller game parts. The value given to Game.Start sets the graphics level: 30 picks the
 * low shader, water and sea, and 45 the normal ones. The nested dictionary creates an inner table
 * when a first key is read. The spinning, swinging, depth-buffer and sound behaviours are checked
 * after a short wait.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PartsTests
{
	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void GraphicsLevelPicksMaterialsWaterAndSea (bool low)
	{
		Game.Start (low ? 30 : 45);
		var m = Engine.All<MaterialManager> ().Single ();
		Assert.All (m.materials, material => Assert.Same (low ? m.shaderLow : m.shaderNormal, material.shader));
		Assert.Equal (m.colors [0], m.materials [7].GetColor ("_Color"));
		// In low mode the dissolve colour is left unset, so GetColor gives default(Color).
		Assert.Equal (low ? default(Color) : m.disColors [0], m.materials [7].GetColor ("_DissolveColor"));
		Assert.Equal (m.rockColor, m.materials [8].GetColor ("_Color"));
		Assert.Equal (low ? default(Color) : Color.green, m.materials [8].GetColor ("_DissolveColor"));
		Assert.Equal (Color.yellow, m.matStar.GetColor ("_Color"));
		Assert.Equal (low ? default(Color) : Color.blue, m.matStar.GetColor ("_DissolveColor"));
		Assert.Equal (low ? 1 : 0, PlayerPrefs.GetInt ("lowgpu"));
		Assert.True ((low ? m.waterLow : m.waterHigh).gameObject.activeSelf);
		// The unused water is gone from Engine.Objects, not merely inactive.
		Assert.DoesNotContain ((low ? m.waterHigh : m.waterLow).gameObject, Engine.Objects);

		Play.Run ("tap SAIL");
		Assert.True ((low ? Controller.instance.seaLow : Controller.instance.seaHigh).gameObject.activeSelf);
		Assert.DoesNotContain ((low ? Controller.instance.seaHigh : Controller.instance.seaLow).gameObject, Engine.Objects);
	}

	[Fact]
	public void MultiKeyDictionaryAddsOnReadButNotOnContainsKey ()
	{
		var dictionary = new MultiKeyDictionary<string, int, string> ();
		Assert.False (dictionary.ContainsKey ("a", 1));
		Assert.False (dictionary.ContainsKey ("a"));
		dictionary ["a"] [1] = "one";
		Assert.True (dictionary.ContainsKey ("a", 1));
		// Reading a missing first key adds an empty inner table, unlike the ContainsKey calls
		// above.
		Assert.Empty (dictionary ["b"]);
		Assert.True (dictionary.ContainsKey ("b"));
	}

	[Fact]
	public void SmallBehavioursSpinSwingAddDepthAndPlay ()
	{
		Game.Start ();
		var spinner = new GameObject ("spinner").AddComponent<RotateLoading> ();
		var swing = new GameObject ("swing").AddComponent<SimpleRotation> ();
		var camera = new GameObject ("camera").AddComponent<Camera> ();
		camera.depthTextureMode = DepthTextureMode.MotionVectors;
		camera.gameObject.AddComponent<EnableDepthBuffer> ();
		Play.Run ("wait 0.1");
		Assert.Equal (30f, spinner.transform.localEulerAngles.z, 3);
		// After 0.1 s Time.time is small and positive, so both expected angles stay positive and
		// eulerAngles needs no wrap past 360.
		Assert.Equal (10f * Time.time, swing.transform.localEulerAngles.y, 3);
		Assert.Equal (10f * Mathf.Sin (Time.time), swing.transform.localEulerAngles.x, 3);
		// EnableDepthBuffer adds Depth to the mode already set rather than replacing it.
		Assert.Equal (DepthTextureMode.MotionVectors | DepthTextureMode.Depth, camera.depthTextureMode);
		SoundManager.instance.Play (4);
		Assert.Equal ("star", SoundManager.instance.GetComponent<AudioSource> ().clip.name);
	}
}
