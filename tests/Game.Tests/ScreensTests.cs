using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Assets.Scripts.Controllers;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ScreensTests
{
	static void Drag(string fromPanel, string fromSlot, string toPanel, string toSlot)
	{
		GameObject to = GameObject.Find(toPanel).transform.Find(toSlot).gameObject;
		ModelTram tram = GameObject.Find(fromPanel).transform.Find(fromSlot).GetComponent<ModelTram>();
		tram.OnBeginDrag(new PointerEventData(null));
		tram.OnEndDrag(new PointerEventData(null) { pointerEnter = to });
	}

	[Fact]
	public void InventoryBuildsUnderPanelMainSwitchesTabsMovesAStackAndTheHotbarFollows()
	{
		PlayerLoop.Reset();
		// Slot changes ask Game.Instance for the mode: a blank Game stands in for a standalone one.
		FieldInfo instance = typeof(Game).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
		instance.SetValue(null, RuntimeHelpers.GetUninitializedObject(typeof(Game)));
		try
		{
			new GameObject("PanelMain").AddComponent<RectTransform>();
			new GameObject("HotbarInv");
			UISystem.Init();
			Blocks.Init();
			Items.Init();
			var player = new EntityPlayer(null, NullController.instance, null);
			var hotbar = new PanelHotbar(player.Hotbar);
			player.ProvideContainer()[12].Tram = new ItemStack(new Item("rock"), 5);

			var session = new UISession(player);
			Assert.NotNull(GameObject.Find("PanelMain").transform.Find("VPanel"));
			Assert.Null(GameObject.Find("HotbarInv"));
			Assert.NotNull(GameObject.Find("PanelEquipment"));
			GameObject.Find("Tab1").GetComponent<Button>().onClick.Invoke();
			Assert.Null(GameObject.Find("PanelEquipment"));
			foreach (ModelSlot slot in GameObject.Find("CreativeGrid").GetComponentsInChildren<ModelSlot>())
				Assert.True(((ItemStack)slot.Slot.Tram).Item.IsInTab(CreativeTabs.Terrain, (ItemStack)slot.Slot.Tram));

			Drag("GeneralInventoryPanel", "Slot12", "HotbarInventoryPanel", "Slot2");
			Assert.True(player.ProvideContainer()[12].Empty);
			player.Hotbar.ActiveSlotNum = 2;
			session.Close();
			PlayerLoop.Frame();

			Assert.Null(GameObject.Find("GeneralInventoryPanel"));
			Assert.Equal("Slot2", GameObject.Find("Selector").transform.parent.name);
			Assert.Equal("5", GameObject.Find("Selector").transform.parent.GetComponentInChildren<Text>().text);
		}
		finally
		{
			instance.SetValue(null, null);
		}
	}

	[Fact]
	public void TitleMenusLogInAndOutStartGamesSetOptionsAndQuit()
	{
		PlayerLoop.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "screens-" + Guid.NewGuid());
		string loaded = null;
		SceneManager.Register("MainScene", () => loaded = "MainScene");
		var menus = new GameObject("Menus");
		var main = new GameObject("MainMenu");
		main.transform.SetParent(menus.transform);
		main.SetActive(false);
		var login = new GameObject("LoginMenu");
		login.transform.SetParent(menus.transform);
		var loginMenu = login.AddComponent<LoginMenu>();
		loginMenu.nameField = new GameObject("Name").AddComponent<InputField>();
		loginMenu.MainMenu = main;
		loginMenu.nameField.onValueChanged.AddListener(loginMenu.ChangeUser);
		PlayerLoop.Frame();

		loginMenu.nameField.text = "tester";
		loginMenu.LoginAttempt();
		PlayerLoop.Frame();
		string auth = Path.Combine(Application.persistentDataPath, "auth", "info.dat");
		Assert.True(main.activeSelf && !login.activeSelf);
		Assert.Contains("tester", File.ReadAllText(auth));
		main.AddComponent<MainMenu>().Logout();
		Assert.False(File.Exists(auth));

		var multi = main.AddComponent<MultiPlayerMenu>();
		multi.ChangeIP("127.0.0.1");
		multi.MakeServer(true);
		multi.PlayGame();
		PlayerLoop.Frame();
		Assert.True(loaded == "MainScene" && GameConfig.IsServer && GameConfig.Port == 9999);
		// Single player after a multiplayer session must not start as server or client.
		loaded = null;
		new GameObject("Single").AddComponent<SinglePlayerMenu>().PlayGame();
		PlayerLoop.Frame();
		Assert.True(loaded == "MainScene" && !GameConfig.IsServer && !GameConfig.ConnectMultiplayer);

		var options = new GameObject("Options").AddComponent<OptionsMenuUI>();
		options.masterSlider = new GameObject("Master").AddComponent<Slider>();
		options.sfxSlider = new GameObject("Sfx").AddComponent<Slider>();
		options.UISlider = new GameObject("UI").AddComponent<Slider>();
		options.musicSlider = new GameObject("Music").AddComponent<Slider>();
		options.footstepsSlider = new GameObject("Footsteps").AddComponent<Slider>();
		options.fullscreenToggle = new GameObject("Fullscreen").AddComponent<Toggle>();
		options.musicSlider.minValue = -80;
		PlayerLoop.Frame();
		options.musicSlider.value = -30;
		options.setMusicVolume();
		bool fullscreen = Screen.fullScreen;
		options.toggleFullscreen();
		Assert.True(options.mixer.GetFloat("VolMusic", out float music) && music == -30);
		Assert.NotEqual(fullscreen, Screen.fullScreen);

		new GameObject("Quit").AddComponent<MainMenu>().QuitGame();
		Assert.True(PlayerLoop.QuitRequested);
		PlayerLoop.Reset();
	}
}
