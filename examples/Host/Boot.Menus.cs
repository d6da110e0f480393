using System.Collections.Generic;
using Encyclopedia;
using UISystem.Screens;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	// The menus' pages inside the settings, the encyclopedia and the pause, built as their prefabs hold them. What a prefab
	// holds as data (the help pages, the credits' company list) is read from data/Resources/UI/Settings.
	public static partial class Boot
	{
		public const string HelpScreenDataPath = "UI/Settings/HelpScreen";
		public const string SettingsCreditsDataPath = "UI/Settings/SettingsCredits";
		public const string PrivacyPolicyURL = "https://www.findingmonsters.com/privacy-policy";

		// The settings' help, credits and policy pages; each stays under the settings, which the settings' animator slides in
		static void SettingsPages(SettingsScreen settings)
		{
			settings.m_PrivacyPolicyURL = PrivacyPolicyURL;
			StandIn.SetField(settings, "m_helpScreen", HelpScreen(settings));

			CreditsScreenView credits = Blanks(Child<CreditsScreenView>("Credits", settings.transform));
			JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>(SettingsCreditsDataPath).text, credits);
			StandIn.SetField(settings, "m_CreditsScreen", credits);

			PolicyScreenView policy = Child<PolicyScreenView>("Policy", settings.transform);
			policy.m_PolicyToggle = Toggle("PolicyToggle", policy.transform);
		}

		// The help page: a tab for each help page of the data (HelpScreenTab.OnClick is its button's call) and the cards they show
		static HelpScreenView HelpScreen(SettingsScreen settings)
		{
			HelpScreenView help = Child<HelpScreenView>("HelpScreen", settings.transform);
			help.m_Animator = help.gameObject.AddComponent<Animator>();
			StandIn.SetField(help, "m_settingsAnimator", settings.GetComponent<Animator>());
			StandIn.SetField(help, "m_HelpView", HelpView(Child<HelpPopupView>("HelpView", help.transform), null));
			JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>(HelpScreenDataPath).text, help);
			foreach (HelpScreenContent content in (List<HelpScreenContent>)Field(help, "m_HelpScreenContents"))
			{
				content.m_Tab = AnimatedButton("Tab_" + content.m_HelpType, help.transform).gameObject.AddComponent<HelpScreenTab>();
				content.m_Tab.m_Tab = content.m_HelpType;
			}
			return help;
		}

		// A help sequence's view: three cards (the shown one first), the arrows and the start button (in a level: the countdown follows)
		public static HelpPopupView HelpView(HelpPopupView view, GameObject countDown)
		{
			Transform t = view.transform;
			view.m_Cards = new[] { Child<Image>("Card1", t), Child<Image>("Card2", t), Child<Image>("Card3", t) };
			StandIn.SetField(view, "m_NextBtn", AnimatedButton("NextButton", t));
			StandIn.SetField(view, "m_PrevButton", AnimatedButton("PrevButton", t));
			StandIn.SetField(view, "m_StartBtn", AnimatedButton("StartButton", t));
			StandIn.SetField(view, "m_Animator", view.gameObject.AddComponent<Animator>());
			StandIn.SetField(view, "m_CountDownPopup", countDown);
			StandIn.SetField(view, "m_Title", Child<Text>("Title", t));
			StandIn.SetField(view, "m_SubtitleText", Child<Text>("Subtitle", t));
			return view;
		}

		// The encyclopedia's progress page: an entry for each level of the areas, and the popup a level's entry opens
		// (PopupMonsterScreen; its first child is its panel)
		static ProgressScreenView ProgressPage(EncyclopediaController controller)
		{
			ProgressScreenView page = Page<ProgressScreenView>("Progress", controller, EncyclopediaController.ScreenName.Progress);
			List<ProgressScreenItemView> levels = new List<ProgressScreenItemView>();
			foreach (string area in Scenes.AreaPaths)
			{
				foreach (LevelDescriptor level in Resources.Load<AreaDescriptor>(area).m_LevelsOnArea.FindAll(l => !ProgressScreenView.IsWayOut(l)))
				{
					ProgressScreenItemView item = Child<ProgressScreenItemView>("Progress_" + level.name, page.transform);
					StandIn.SetField(item, "m_Cogs", Cogs(item.transform));
					levels.Add(Blanks(item));
				}
			}
			StandIn.SetField(page, "m_Levels", levels.ToArray());

			PopupMonsterScreen popup = Child<PopupMonsterScreen>("PopupMonsterScreen", page.transform);
			popup.gameObject.AddComponent<Animator>();
			popup.m_Encyclopedia = controller;
			Transform panel = Node("Panel", popup.transform).transform;
			StandIn.SetField(popup, "m_Cogs", Cogs(panel));
			GameObject best = Node("BestScore", panel);
			StandIn.SetField(popup, "m_BestScoreObject", best);
			StandIn.SetField(popup, "m_BestScore", Child<Text>("Score", best.transform));
			foreach (string text in new[] { "m_MonsterLevel", "m_Description" }) StandIn.SetField(popup, text, Child<Text>(text, panel));
			foreach (string image in new[] { "m_DarelistCog", "m_MonsterImage", "m_LevelPhoto" }) StandIn.SetField(popup, image, Child<Image>(image, panel));
			foreach (string node in new[] { "m_DareStarBackground", "m_LeaderboardButton" }) StandIn.SetField(popup, node, Node(node, panel));
			page.gameObject.SetActive(false);
			return page;
		}

		static Image[] Cogs(Transform parent)
		{
			return new[] { Child<Image>("Cog1", parent), Child<Image>("Cog2", parent), Child<Image>("Cog3", parent) };
		}

		// The encyclopedia's achievements page: an entry for each achievement of the game
		static AchievementsScreenView AchievementsPage(EncyclopediaController controller)
		{
			AchievementsScreenView page = Page<AchievementsScreenView>("Achievements", controller, EncyclopediaController.ScreenName.Achievements);
			List<AchievementsScreenItemView> items = new List<AchievementsScreenItemView>();
			foreach (Achievements.AchievementDescriptor achievement in Resources.Load<Achievements.AchievementSet>(AchievementSetPath).m_Achievements)
			{
				items.Add(Blanks(Child<AchievementsScreenItemView>("Achievement_" + achievement.name, page.transform)));
			}
			StandIn.SetField(page, "m_Achievements", items.ToArray());
			page.gameObject.SetActive(false);
			return page;
		}

		// A level's pause panel: its dare list, three dares with their text and check mark
		public static void PauseDareList(PauseScreenView pause)
		{
			GameObject list = Node("PauseDareList", pause.transform);
			PauseScreenView.DareListItem[] dares = new PauseScreenView.DareListItem[3];
			for (int i = 0; i < dares.Length; i++)
			{
				Transform dare = Node("Dare" + (i + 1), list.transform).transform;
				dares[i] = new PauseScreenView.DareListItem { CheckMarkImage = Node("CheckMark", dare), DescriptionText = Child<Text>("Description", dare) };
			}
			StandIn.SetField(pause, "m_DareList", dares);
			StandIn.SetField(pause, "m_DareListItens", new[] { list });
		}
	}
}
