using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The example host: builds the scenes, plays frames of 1/60 s from the input on stdin and prints
/// what the screen would show. Each line is "FRAMES [NAME[=VALUE]] ...": the named buttons and keys
/// are held and the named axes set for FRAMES frames ('_' stands for a space in a name, as in
/// Mouse_ScrollWheel=1); whatever the line does not name is released.
/// </summary>
public static class Program
{
	public static void Main()
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Start();
		Engine.SceneLoaded += name => Console.WriteLine("== scene loaded: " + name);
		Console.WriteLine("== scene loaded: " + Application.loadedLevelName);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			var held = new List<string>();
			var axes = new Dictionary<string, float>();
			foreach (string word in words.Skip(1).Select(w => w.Replace('_', ' ')))
			{
				string[] pair = word.Split('=');
				if (pair.Length == 2) axes[pair[0]] = float.Parse(pair[1], CultureInfo.InvariantCulture);
				else held.Add(word);
			}
			for (int frame = int.Parse(words[0]); frame > 0 && !Engine.QuitRequested; frame--)
			{
				Input.Set(held, axes);
				Engine.Frame(1 / 60f);
			}
			Console.WriteLine(Status());
		}
	}

	static T Find<T>(string name) where T : Component => GameObject.Find(name)?.GetComponent<T>();

	/// <summary>One line of what the screen shows now.</summary>
	static string Status()
	{
		var parts = new List<string> { $"[{Application.loadedLevelName} t={Time.time:0.00} x{Time.timeScale:0.0}]" };
		GameObject playerObject = GameObject.Find("Player");
		if (playerObject != null)
		{
			var player = playerObject.GetComponent<PlayerScript>();
			var meter = Find<SpecialMeterScript>("SpecialMeterGroup");
			string scripts = string.Join(",", new MonoBehaviour[] { player, playerObject.GetComponent<IntroScript>(),
				playerObject.GetComponent<SpecialScript>(), playerObject.GetComponent<DeathScript>() }
				.Where(s => s != null && s.enabled).Select(s => s.GetType().Name));
			string blades = string.Join(",", player.Blades.Where(b => b.active).Select(b => b.name));
			parts.Add($"player {playerObject.transform.position} hp {(player.HealthBar != null ? player.HealthBar.Health : 100):0} meter {meter?.Meter:0} exp {player.EXP} scripts {scripts} blades {blades}");
		}
		var camera = Find<CameraScript>("Main Camera");
		if (camera != null) parts.Add($"camera {camera.transform.position} fx {(camera.TonemappingScript.enabled ? "on" : "off")}");
		var hits = Find<HitCounterScript>("HitCounter");
		if (hits != null) parts.Add($"hits {hits.Hits} max {hits.MaxCombo}");
		var spawner = Find<EnemySpawnerScript>("EnemySpawner");
		if (spawner != null)
			parts.Add($"wave {spawner.Wave - 1} enemies " + string.Join(" ", spawner.Enemies.Where(e => e != null)
				.Select(e => $"{e.transform.position}:{e.GetComponent<EnemyScript>().Health:0}")));
		var souls = Find<SoulCounterScript>("SoulCounter");
		if (souls != null) parts.Add($"souls {souls.Souls}");
		string clones = string.Join(" ", Engine.Objects.Where(o => o.name.EndsWith("(Clone)")).GroupBy(o => o.name).Select(g => $"{g.Key}x{g.Count()}"));
		if (clones != "") parts.Add("clones " + clones);
		parts.Add("labels " + string.Join(" ", Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<UILabel>())
			.Where(l => l != null && ShownAlpha(l) > 0).Select(l => $"\"{l.text}\"" + (ShownAlpha(l) < 0.995f ? $"~{ShownAlpha(l):0.00}" : ""))));
		var results = Find<ResultsScript>("Results");
		if (results != null && results.Clear && results.RankTexture.mainTexture != null && results.RankTexture.color.a > 0)
			parts.Add("rank " + results.RankTexture.mainTexture.name);
		return string.Join(" | ", parts);
	}

	/// <summary>A widget shows with its alpha times that of the UIPanel above it, if any, unless it or a parent is scaled to nothing.</summary>
	static float ShownAlpha(UIWidget widget)
	{
		float alpha = widget.color.a;
		UIPanel panel = null;
		for (Transform t = widget.transform; t != null; t = t.parent)
		{
			if (t.localScale.x == 0 || t.localScale.y == 0) return 0;
			panel ??= t.GetComponent<UIPanel>();
		}
		return panel != null ? alpha * panel.alpha : alpha;
	}
}
