namespace UnityGame.App.Action.Shell
{
	/// <summary>
	/// A player shot's movement (ShellActionBase), started by UnitShell when it is activated and
	/// finished at game over.
	/// </summary>
	public interface IActionShell
	{
		void StartShell();
		void FinishShell();
	}
}
