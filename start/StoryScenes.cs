namespace Start
{
	/// <summary>The additive scenes of the first-play tutorial and the story cut-scenes.</summary>
	public static class StoryScenes
	{
		public static void BuildTutorial()
		{
		}

		public static void BuildScenarioEvent()
		{
		}
	}
}
