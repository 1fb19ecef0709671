/*
 * Checks how InputManager merges keyboard keys, axes, pad and mouse buttons and touches into one
 * set of per-frame flags. It also checks how platform, joystick name, touch support and quality
 * names decide which scene objects stay. Each test sets raw input through EngineHost setters,
 * steps one frame and reads the flags. The touch tests load the garden level so its LevelOverlay
 * defines where the jump, fire and swat areas and the drag stick are. A Released flag is true only
 * on the frame a press begins, as the held frames show.
 */
using UnityEngine;
using Xunit;

public class InputTests : GameTest
{
	static Touch Finger(int id, float x, float y, TouchPhase phase)
	{
		// The finger id is what ties a touch to the same action across frames.
		return new Touch { fingerId = id, position = new Vector2(x, y), phase = phase };
	}

	/// <summary>The input manager in the garden level, with its touch overlay (jump at the bottom right of 1280 x 720).</summary>
	static InputManager TouchInput(out LevelOverlay overlay)
	{
		Load(GamePrefabs.GardenLevel);
		overlay = (LevelOverlay)Object.FindObjectOfType(typeof(LevelOverlay));
		return Game.InputManager;
	}

	[Fact]
	public void InputMergesKeysPadButtonsAndTouches()
	{
		LevelOverlay overlay;
		InputManager input = TouchInput(out overlay);
		// Finger 1 lands in the jump area, and finger 2 starts a drag at 200,300. A new touch also
		// asks to skip a cutscene.
		EngineHost.SetTouches(Finger(1, 1180, 80, TouchPhase.Began), Finger(2, 200, 300, TouchPhase.Began));
		EngineHost.Step();
		Assert.True(input.JumpPressed && input.JumpReleased && input.SkipCutscene);
		Assert.Equal(0.0f, input.Horizontal);

		EngineHost.SetTouches(Finger(1, 1180, 80, TouchPhase.Stationary), Finger(2, 240, 300, TouchPhase.Moved));
		EngineHost.Step();
		Assert.True(input.JumpPressed && !input.JumpReleased && !input.MenuContinue);
		// The 40-pixel drag is expected to give 39.9 / 79.9, about 0.4994, rather than 0.5.
		Assert.Equal(39.9f / 79.9f, input.Horizontal, 4);
		// The 128-pixel base is centred on the drag's start: 200 - 64 = 136, 300 - 64 = 236. The
		// 64-pixel thumb is centred on the finger: 240 - 32 = 208, 300 - 32 = 268.
		Assert.Equal(new Rect(136, 236, 128, 128), overlay.m_stickBase.pixelInset);
		Assert.Equal(new Rect(208, 268, 64, 64), overlay.m_stickThumb.pixelInset);
		Assert.True(overlay.m_stickThumb.enabled);

		// A 0.05-pixel offset from the start reads as no movement.
		EngineHost.SetTouches(Finger(1, 1180, 80, TouchPhase.Ended), Finger(2, 200.05f, 300, TouchPhase.Moved));
		EngineHost.Step();
		Assert.False(input.JumpPressed);
		Assert.Equal(0.0f, input.Horizontal);
		EngineHost.SetTouches(Finger(2, 200, 300, TouchPhase.Ended));
		EngineHost.Step();
		Assert.False(overlay.m_stickBase.enabled || overlay.m_stickThumb.enabled);

		EngineHost.SetTouches();
		// Escape both pauses and continues a menu, and the Horizontal axis passes through
		// unchanged.
		EngineHost.SetKey(KeyCode.Escape, true);
		EngineHost.SetAxis("Horizontal", -1.0f);
		EngineHost.Step();
		Assert.True(input.PausePressed && input.PauseReleased && input.MenuContinue);
		Assert.Equal(-1.0f, input.Horizontal);
		EngineHost.SetKey(KeyCode.Escape, false);

		// With this pad name, the "360" button names are the ones read. Swat counts on the first
		// frame only, while Fire stays pressed as long as it is held.
		EngineHost.SetJoystickNames("Xbox 360 Controller");
		EngineHost.SetButton("360 Swat", true);
		EngineHost.SetButton("360 Fire", true);
		EngineHost.Step();
		Assert.True(input.SwatPressed && input.FirePressed && input.FireReleased);
		EngineHost.Step();
		Assert.True(!input.SwatPressed && input.FirePressed && !input.FireReleased);
	}

	[Fact]
	public void ButtonsHeldIntoANewSceneAreNotFresh()
	{
		InputManager input = Game.InputManager;
		EngineHost.SetButton("Jump", true);
		// A button already held when the hub level loads counts as pressed but not freshly
		// pressed, so it does not continue a menu.
		Application.LoadLevel(GamePrefabs.HubLevel);
		EngineHost.Step();
		Assert.True(input.JumpPressed && !input.JumpReleased && !input.MenuContinue);
	}

	[Fact]
	public void CrouchNeedsTheStickPastHalfway()
	{
		InputManager input = Game.InputManager;
		// -0.5 is not enough to crouch and -0.6 is.
		EngineHost.SetAxis("Vertical", -0.5f);
		EngineHost.Step();
		Assert.False(input.CrouchPressed);
		EngineHost.SetAxis("Vertical", -0.6f);
		EngineHost.Step();
		Assert.True(input.CrouchPressed);
	}

	[Fact]
	public void EachTouchActionKeepsItsOwnFinger()
	{
		LevelOverlay overlay;
		InputManager input = TouchInput(out overlay);
		// Finger 3 presses fire and finger 4 presses swat. Finger 5, lower on the screen, presses
		// nothing, and jump stays off.
		EngineHost.SetTouches(Finger(3, 1180, 250, TouchPhase.Began), Finger(4, 980, 80, TouchPhase.Began), Finger(5, 700, 80, TouchPhase.Began));
		EngineHost.Step();
		Assert.True(input.FirePressed && input.SwatPressed && !input.JumpPressed);

		// Finger 6 begins on fire's spot while finger 3 still holds it. Once finger 3 ends, fire
		// is off, so fire does not pass to finger 6.
		EngineHost.SetTouches(Finger(3, 1180, 250, TouchPhase.Stationary), Finger(6, 1180, 250, TouchPhase.Began), Finger(5, 700, 80, TouchPhase.Moved));
		EngineHost.Step();
		EngineHost.SetTouches(Finger(3, 1180, 250, TouchPhase.Ended), Finger(6, 1180, 250, TouchPhase.Stationary));
		EngineHost.Step();
		Assert.False(input.FirePressed || input.SwatPressed);

		// With the zap and jump areas made the same rectangle, a touch there is expected to count
		// as fire only.
		overlay.m_zapArea = overlay.m_jumpArea;
		EngineHost.SetTouches(Finger(7, 1180, 80, TouchPhase.Began));
		EngineHost.Step();
		Assert.True(input.FirePressed && !input.JumpPressed);
	}

	[Fact]
	public void CancelledAndReleasedFingersFreeTheirActionAndDrag()
	{
		LevelOverlay overlay;
		InputManager input = TouchInput(out overlay);
		EngineHost.SetTouches(Finger(1, 1180, 80, TouchPhase.Began), Finger(2, 200, 300, TouchPhase.Began));
		EngineHost.Step();
		EngineHost.SetTouches(Finger(1, 1180, 80, TouchPhase.Canceled), Finger(2, 240, 300, TouchPhase.Moved));
		EngineHost.Step();
		// Because finger 1 was cancelled, the jump area is free again for finger 3.
		EngineHost.SetTouches(Finger(3, 1180, 80, TouchPhase.Began), Finger(2, 240, 300, TouchPhase.Ended));
		EngineHost.Step();
		Assert.True(input.JumpPressed);

		bool jump = false, swat = false, fire = false, skip = false;
		float vertical = 1, horizontal = 1;
		EngineHost.SetTouches(Finger(3, 1180, 80, TouchPhase.Stationary));
		// Called directly with both axes preset to 1. The ended drag must write zero to both.
		input.TouchController.ProcessTouchEvents(ref jump, ref swat, ref fire, ref skip, ref vertical, ref horizontal);
		Assert.Equal(Vector2.zero, new Vector2(horizontal, vertical));
	}

	[Fact]
	public void ALevelWithWindowsTouchLoads()
	{
		// Registers scene 23, which holds only a WindowsMultitouch object, so it can be loaded.
		Level("Windows Touch", 23, () => new GameObject("Multitouch").AddComponent<WindowsMultitouch>());
		Load(23);
		WindowsMultitouch touch = (WindowsMultitouch)Object.FindObjectOfType(typeof(WindowsMultitouch));
		Assert.Equal(2, touch.MaxNumTouches);
		Assert.True(UnityDefines.IsTouch && touch.NumTouches == 0);
	}

	[Fact]
	public void PadsAndTouchDecidePlatformRules()
	{
		// With an NVIDIA controller, "Shield Jump" counts as a jump, but neither touch nor the
		// Shield features are switched on.
		EngineHost.SetJoystickNames("NVIDIA Corporation NVIDIA Controller v01.03");
		InputManager input = Game.InputManager;
		EngineHost.SetButton("Shield Jump", true);
		EngineHost.Step();
		Assert.True(input.JumpPressed);
		Assert.False(UnityDefines.IsTouch || UnityDefines.UseShieldFeatures);

		OptionalComponent stays = Make<OptionalComponent>("Shield Hint");
		OptionalComponent hidden = Make<OptionalComponent>("Touch Hint");
		hidden.removeOnNonTouch = true;
		OptionalComponent destroyed = Make<OptionalComponent>("Pad Hint");
		destroyed.removeIfJoystick = destroyed.destroyToRemove = true;
		EngineHost.SetQualityNames("Fastest", "Tegra", "Stock");
		Make<QualityOverrides>("Quality");
		EngineHost.Step();
		Assert.True(stays.gameObject.activeSelf);
		// Unity's overloaded == makes a destroyed object compare equal to null. The touch-only
		// hint is deactivated but not destroyed. The pad hint, asked to be destroyed, is.
		Assert.True(hidden != null && !hidden.gameObject.activeSelf);
		Assert.True(destroyed == null);
		// Both quality name lists are expected to leave level 2 selected.
		Assert.Equal(2, QualitySettings.GetQualityLevel());

		EngineHost.SetQualityNames("Fastest", "Tegra", "Fast", "Good");
		Make<QualityOverrides>("Quality");
		EngineHost.Step();
		Assert.Equal(2, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void OnAPcTheMouseFiresAndTouchIsOff()
	{
		EngineHost.SetPlatform(RuntimePlatform.WindowsPlayer);
		InputManager input = Game.InputManager;
		EngineHost.SetButton("Mouse Fire", true);
		EngineHost.Step();
		Assert.True(input.FirePressed && UnityDefines.IsPC);
		Assert.False(UnityDefines.IsAndroid || UnityDefines.IsTouch);
	}

	[Fact]
	public void StockGraphicsDropTheTegraExtras()
	{
		FastBloom bloom = Make<FastBloom>("Camera");
		GameObject off = new GameObject("Off Camera");
		off.SetActive(false);
		Bloom offBloom = off.AddComponent<Bloom>();
		SelectObject select = Make<SelectObject>("Select");
		select.m_tegraObject = new GameObject("Tegra Water");
		select.m_stockObject = new GameObject("Stock Water");
		Assert.NotNull(Game);
		EngineHost.Step();

		// Both bloom components go, including one on an inactive object, along with the Tegra
		// object. The stock object stays, and the selector disables itself.
		Assert.True(bloom == null && offBloom == null && select.m_tegraObject == null);
		Assert.True(select.m_stockObject != null && !select.enabled);
	}
}
