/*
 * Starts the program in each GUI mode and checks the main screen, the refused licence check in PC
 * mode, and the shell's windows: learning tips, the changelog, the fullscreen warning and the quit
 * prompt. Each test drives input through Run commands and clicks, runs PlayerLoop frames, and then
 * checks the drawn texts and the scene's state.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The program starts from the player in every mode; the shell's own windows work.
/// </summary>
public class StartTests
{
	[Fact]
	public void PcStartDrawsTheMainScreenAndRunsTheRefusedLicenceCheck()
	{
		Scene scene = Run.Start(GUIMode.PC);

		Assert.Equal(PrinevelState.MainOnline, scene.general.currentState);
		// In PC mode the layout button is drawn but disabled, while the other modes' test only
		// checks that it is drawn.
		Assert.False(Run.Find("Планировка").enabled);
		Assert.True(Run.Drawn("Сохранить проект"));
		Assert.Equal(ActivationStatus.NotActivated, scene.activator.activationStatus);
		Assert.True(Run.Drawn("не активирован"));
		Run.NoErrors();
	}

	[Theory]
	[InlineData(GUIMode.Online)]
	[InlineData(GUIMode.Terminal)]
	[InlineData(GUIMode.Mobile)]
	public void OtherModesStart(GUIMode _mode)
	{
		Scene scene = Run.Start(_mode, 90);
		// Frames run on until the main state is reached, however long each mode takes.
		Run.FramesUntil(() => scene.general.currentState == PrinevelState.MainOnline);

		Assert.Equal(PrinevelState.MainOnline, scene.general.currentState);
		Assert.True(Run.Drawn("Планировка"));
		Run.NoErrors();
	}

	[Fact]
	public void LearnTipsStepAndSwitchOffAndOn()
	{
		Run.Start(GUIMode.PC);
		Run.PassLicenceGate();
		GUIRecord tip = Run.Find("Шаг 0.");
		Assert.NotNull(tip);

		// The small close button in the tip's corner steps to the next tip.
		Run.Command("click " + (tip.rect.xMax - 15) + " " + (tip.rect.yMin + 64));
		Assert.True(Run.Drawn("Шаг 1."));

		Run.Click("отключить подсказки");
		Assert.False(Run.Drawn("Шаг "));
		Run.Click("Включить подсказки");
		Assert.True(Run.Drawn("Шаг 0."));
		Run.NoErrors();
	}

	[Fact]
	public void ChangelogOpensOnANewVersionAndCloses()
	{
		// Zero start frames let the older stored version be set before the first frame runs.
		Scene scene = Run.Start(GUIMode.PC, 0);
		PlayerPrefs.SetString("lastVersion", "01.01.2015");
		PlayerLoop.Frames(60);
		Assert.True(Run.Drawn("Список изменений"));

		Run.Click("Закрыть");
		Assert.False(Run.Drawn("Список изменений"));
		// Closing stores the running version under lastVersion.
		Assert.Equal(scene.general.currentVersion, PlayerPrefs.GetString("lastVersion"));
	}

	[Fact]
	public void FullscreenWarningTogglesFullscreen()
	{
		Scene scene = Run.Start(GUIMode.PC);
		Run.PassLicenceGate();
		bool before = Screen.fullScreen;

		scene.guiManager.OpenCloseAskFullscreenWarningWindow(true);
		// Two frames let the opened warning window be drawn before its button is clicked.
		PlayerLoop.Frames(2);
		Run.Click("Да");

		Assert.Equal(!before, Screen.fullScreen);
		Assert.False(scene.guiManager.onShowFullscreenWarningWindow);
	}

	[Fact]
	public void QuittingAsksFirstThenQuits()
	{
		Run.Start(GUIMode.Mobile, 90);

		Run.Command("key Escape");
		Run.Click("Выход");
		Assert.True(Run.Drawn("Сохранить проект перед выходом?"));
		// Choosing exit only asks; the quit request comes after the no-save answer and two more
		// frames.
		Assert.False(Application.quitRequested);

		Run.Click("Не сохранять");
		PlayerLoop.Frames(2);
		Assert.True(Application.quitRequested);
	}
}
