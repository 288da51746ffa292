// The start: boots the game on the Unity stand-in and walks through start -> menu -> a chapter -> its completion -> the next.
// The save is kept in PlayerPrefs' file, so a second run resumes where the first one stopped.
using System;
using LorsaDex;
using UnityEngine;

namespace Player
{
	static class Program
	{
		static void Step(string what)
		{
			Console.WriteLine("== " + what);
			Console.WriteLine("  " + GameHost.Describe());
		}

		static int Main()
		{
			GameHost.Boot();
			EngineHost.Frames(3);
			var controller = SceneController.Instance;
			GameHost.PlayTransition();
			Step("started (save restored)");

			GameHost.PlayInterlude();
			Step("interlude played");

			controller.LaunchMenu();
			GameHost.PlayTransition();
			Step("menu");

			controller.LaunchChapter(2, 0);
			GameHost.PlayTransition();
			GameHost.PlayInterlude();
			Step("chapter 0 of story 2");

			while (!controller.ChapterEnd)
				StepController.Instance.NextStep();
			EngineHost.Frames(3);
			Step("chapter completed");

			GameHost.PlayInterlude();
			Step("next chapter, after the interlude");

			while (!controller.ChapterEnd)
				StepController.Instance.NextStep();
			GameHost.PlayTransition();
			GameHost.PlayInterlude();
			Step("chapter 1 completed, on to chapter 2");
			return 0;
		}
	}
}
