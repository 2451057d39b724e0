using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

static class Play
{
	// Types the commands as a player would; returns all that was printed, the screens included.
	public static string Run (params string[] commands)
	{
		var output = new StringWriter ();
		Console.SetOut (output);
		foreach (string command in commands) {
			output.WriteLine (Game.Run (command));
		}
		return output.ToString ();
	}

	public static GameObject Find (string name)
	{
		return Engine.Objects.First (o => o.name == name);
	}

	// Sails past the tutorial and turns the block now rising so that the boat, heading 0, meets its
	// star (0) or its rock (-30).
	public static Block Sail (float blockYaw)
	{
		Run ("tap SAIL", "tap OK");
		return Aim (blockYaw);
	}

	public static Block Aim (float blockYaw)
	{
		var block = Engine.All<Block> ().Single (b => b.run && b.transform.localPosition.y < 5f);
		block.transform.rotation = Quaternion.Euler (0f, blockYaw, 0f);
		return block;
	}
}
