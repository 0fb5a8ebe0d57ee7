// Stand-in for the Unity player: loads Scenes/Start.json (found in the current folder or above) and runs frames in
// real time, about 30 a second. Lines on standard input stand in for touch and screen, run between frames:
// click <path>, show [path], wait <seconds>, quit. The player exits at the end of input. A path may end in
// "#n" for the n-th child of that name (from 1, in show order), e.g. .../MyHandCardPoint/MyHandCard(Clone)#3.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

static class Program
{
	static int Main()
	{
		string root = Directory.GetCurrentDirectory();
		while (root != null && !File.Exists(Path.Combine(root, "Scenes", "Start.json"))) root = Path.GetDirectoryName(root);
		if (root == null) {
			Console.Error.WriteLine("No Scenes/Start.json in " + Directory.GetCurrentDirectory() + " or above.");
			return 1;
		}
		EngineHost.Root = root;
		BlockingCollection<string> input = new BlockingCollection<string>();
		new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null) input.Add(line);
			input.CompleteAdding();
		}) { IsBackground = true }.Start();

		EngineHost.LoadScene("Start");
		Stopwatch clock = Stopwatch.StartNew();
		double last = 0, waitUntil = 0;
		while (true) {
			Thread.Sleep(33);
			double now = clock.Elapsed.TotalSeconds;
			EngineHost.Frame((float)(now - last));
			last = now;
			string command;
			while (now >= waitUntil && input.TryTake(out command)) {
				string[] words = command.Trim().Split(new[] { ' ' }, 2);
				string arg = words.Length > 1 ? words[1].Trim() : "";
				if (words[0] == "quit") return 0;
				GameObject target = Resolve(arg);
				if (words[0] == "click" && target != null) EngineHost.Click(target);
				if (words[0] == "click") Console.WriteLine(target != null ? "clicked " + arg : "not found: " + arg);
				else if (words[0] == "show" && arg == "") Console.Write(EngineHost.Show());
				else if (words[0] == "show") Console.Write(target != null ? EngineHost.Show(target) : "not found: " + arg + "\n");
				else if (words[0] == "wait") waitUntil = now + double.Parse(arg, System.Globalization.CultureInfo.InvariantCulture);
				else if (words[0] != "") Console.WriteLine("unknown command: " + command);
				Console.Out.Flush();
			}
			if (input.IsCompleted && now >= waitUntil) return 0;
		}
	}

	/// <summary>The active object at path; "parent/name#n" is the n-th child named name under parent.</summary>
	static GameObject Resolve(string path)
	{
		int hash = path.LastIndexOf('#'), slash = path.LastIndexOf('/'), n;
		if (hash < slash || slash < 0 || !int.TryParse(path.Substring(hash + 1), out n)) return GameObject.Find(path);
		GameObject parent = GameObject.Find(path.Substring(0, slash));
		string name = path.Substring(slash + 1, hash - slash - 1);
		for (int i = 0; parent != null && i < parent.transform.childCount; i++) {
			GameObject child = parent.transform.GetChild(i).gameObject;
			if (child.name == name && --n == 0) return child;
		}
		return null;
	}
}
