/*
 * Tests the journal window and the screens around it: diary, people, locations, recap and SMS
 * tabs, the treasure map, the poster viewer and the burner phone. Each test boots the game master
 * and a story state, often starts audio, writes XOR-encoded data files into streaming assets, and
 * builds windows from GameObjects with the Place, Window, Tab and Child helpers. Frames then wakes
 * them, and the asserts check active flags, label texts, game-state flags and how many cues are
 * playing. Data files are written before Frames wakes the window that reads them. The static data
 * tables are emptied on both construction and Dispose, so no test sees another's entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using _15C6DD6D9;
using static UiWorld;

public class JournalTests : EngineTest
{
	public JournalTests()
	{
		// The static tables cleared below are process-wide, so a test reading
		// s_smsByContact["ann"] could otherwise find entries left by an earlier test.
		FreshProcess();
		CriWare.Reset();
		DiaryTab.s_journalData.Clear();
		T_FA42AEAB.s_charBioData.Clear();
		T_6BD5080F.s_smsByContact.Clear();
		T_2CD30DA2.s_posterData.Clear();
		SMSWindow.s_newSMS = null;
	}

	/// <summary>
	/// Runs the constructor's steps in reverse: the static tables are cleared while the scene still
	/// stands, then base.Dispose tears the scene down, and only after that are the audio library
	/// and process state reset.
	/// </summary>
	public override void Dispose()
	{
		DiaryTab.s_journalData.Clear();
		T_FA42AEAB.s_charBioData.Clear();
		T_6BD5080F.s_smsByContact.Clear();
		T_2CD30DA2.s_posterData.Clear();
		SMSWindow.s_newSMS = null;
		base.Dispose();
		CriWare.Reset();
		FreshProcess();
	}

	// The audio the journal plays through: a global bank with the journal's cues, CRI started and
	// the audio manager, as the boot scene holds them.
	private static void Audio()
	{
		string folder = Path.Combine(Application.streamingAssetsPath, "Audio", "PC", "Global");
		Directory.CreateDirectory(folder);
		// The bank file holds one byte and only has to exist under the GLOBAL_AUDIO name; the cues
		// come from the Declare calls below, not from its contents.
		File.WriteAllBytes(Path.Combine(folder, CriAudioManager.GLOBAL_AUDIO + ".acb"), new byte[] { 0 });
		foreach (string cue in new[] { "UI_Diary_Open", "UI_Diary_Close", "UI_Page", "SMS_Open", "SMS_Close", "PauseMusic", "SMS_Write", "SMS_Receive", "SMS_Send" })
		{
			// Every journal and SMS cue the tests count is declared as polyphonic with a length of
			// 10000, so several plays of one cue can overlap.
			CriAtomExAcb.Declare(CriAudioManager.GLOBAL_AUDIO + ".acb", new CriAtomEx.CueInfo { name = cue, length = 10000, type = CriAtomEx.CueType.Polyphonic });
		}
		// The initializer is set up before CriAudioManager is added, so the manager finds CRI
		// already started.
		new GameObject("CriWareInitializer").AddComponent<CriWareInitializer>().Initialize();
		new GameObject("AudioManager").AddComponent<CriAudioManager>();
	}

	private static int Played(string cue)
	{
		// Counts only playbacks still listed by Playing(), so a result of 0 means none of that cue
		// is playing now, not that it was never played.
		return CriAtomExPlayback.Playing().Count(p => p.cueName == cue);
	}

	// A journal tab with its sprites, an empty selection list and the page holder.
	private static T Tab<T>(string name, Action<T> setup = null) where T : T_87122939
	{
		// The caller's setup runs last, so it can replace defaults such as the empty m_selection
		// from Menu(t, 0), as the people and locations tabs do with Selection.
		return Place<T>(new GameObject(name), t =>
		{
			t.m_activeSprite = Child<UISprite>(t, "active");
			t.m_inactiveSprite = Child<UISprite>(t, "inactive");
			t.m_unreadSprite = Child<UISprite>(t, "unread");
			t.m_selection = Menu(t, 0);
			t.m_specific = new GameObject("specific");
			t.m_specific.transform.SetParent(t.transform, false);
			setup?.Invoke(t);
		});
	}

	// The journal window with the diary, the given tabs 1 to 4 (plain tabs where none is given).
	private static T_7F8868E Journal(params T_87122939[] others)
	{
		// The diary always takes slot 0 and gets a page-number label, which the diary tests read
		// as "DIARYTAB_CODE_PAGE n/m".
		var tabs = new List<T_87122939> { Tab<DiaryTab>("diary", d => d.m_pageNum = Child<UILabel>(d, "pageNum")) };
		// Fills slots 1 to 4. For example, Journal(null, null, locations) puts locations in slot 3
		// and plain tabs in 1, 2 and 4, and Journal(null, null, null, tab) puts the SMS tab in
		// slot 4, the slot SMSTabClicked opens.
		for (int i = 1; i < 5; i++)
		{
			tabs.Add(i <= others.Length && others[i - 1] != null ? others[i - 1] : Tab<T_87122939>("tab" + i));
		}
		var journal = Window<T_7F8868E>("JournalWindow", w =>
		{
			w.m_tabs = tabs.ToArray();
			// The options bar gets five buttons, and the locations test checks that button 1 hides
			// on the last poster.
			w.m_options = Bar(w, 5);
			w.m_tabLeftSprite = Child<UISprite>(w, "left");
			w.m_tabRightSprite = Child<UISprite>(w, "right");
			// Each tab gets a back-reference to the window that holds it.
			foreach (T_87122939 tab in tabs)
			{
				tab.m_window = w;
			}
		});
		return journal;
	}

	// A data file as the exporter writes it: a data project holding the given objects, JSON,
	// XOR-encoded with the game's own file code.
	private static void WriteData(string file, params string[] children)
	{
		// The data project's JSON wraps the given child objects in m_children. Called with no
		// children it writes an empty array.
		WriteEncoded(Path.Combine(Application.streamingAssetsPath, "Data", "DataScripts", file),
			"{\"$type\":\"_169E4A3E.T_1C4E8E29\",\"m_children\":[" + string.Join(",", children) + "]}");
	}

	// The diary data the diary tab reads: an entry of the given day for each page.
	private static void WriteDiary(int day, params string[] pages)
	{
		// Each page gets the same day. The tests use day 0 or day 1.
		WriteData("Journals.et.bytes", pages.Select(p => "{\"$type\":\"_15C6DD6D9.T_6483A877\",\"nodeName\":\"" + p + "\",\"day\":" + day + "}").ToArray());
	}

	// A diary page of the UI bundle, with one label.
	private static T_32AFC3D1 Page(string name)
	{
		// The "(Clone)" suffix gives the name an instantiated page would have. Tests later look
		// the page up as "p1" under the diary's m_specific, so AddPage is expected to drop the
		// suffix.
		var page = new GameObject(name + "(Clone)").AddComponent<T_32AFC3D1>();
		page.m_labels = new[] { Label(page, "text") };
		return page;
	}

	// JRN-1
	[Fact]
	public void TheJournalPausesTheGameAndSwitchesTabs()
	{
		var gm = Boot(false);
		StoryWorld.State();
		Audio();
		WriteDiary(0, "p1");
		var journal = Journal();
		// AddPage hands the page to the journal, and PagesAdded lets the diary take its added
		// pages before Frames wakes everything.
		journal.AddPage(Page("p1"));
		((DiaryTab)journal.m_tabs[0]).PagesAdded();
		Frames(1);

		// Opening through the UI pauses the game and plays the diary-open cue once.
		gm.m_dawnUI.OpenJournal();
		Assert.True(T_E7B3064D.Singleton.IsWindowOpen(journal));
		Assert.True(gm.Paused);
		Assert.True(journal.m_tabs[0].gameObject.activeSelf && journal.m_tabs[0].m_activeSprite.gameObject.activeSelf);
		Assert.Equal(1, Played("UI_Diary_Open"));

		// Moving off the diary hides its tab object and shows its inactive sprite in place of the
		// active one.
		journal.NextTab();
		Assert.False(journal.m_tabs[0].gameObject.activeSelf);
		Assert.True(journal.m_tabs[1].gameObject.activeSelf && journal.m_tabs[1].m_activeSprite.gameObject.activeSelf);
		Assert.True(journal.m_tabs[0].m_inactiveSprite.gameObject.activeSelf);

		// Jumping straight to the SMS tab in slot 4 plays SMS_Open. NextTab from slot 4 wraps to
		// the diary and plays SMS_Close on the way out.
		journal.SMSTabClicked();
		Assert.True(journal.m_tabs[4].gameObject.activeSelf);
		Assert.Equal(1, Played("SMS_Open"));
		journal.NextTab();
		Assert.True(journal.m_tabs[0].gameObject.activeSelf);
		Assert.Equal(1, Played("SMS_Close"));

		// Exit closes the window and lifts the pause taken on opening.
		journal.ExitPressed();
		Assert.False(T_E7B3064D.Singleton.IsWindowOpen(journal));
		Assert.False(gm.Paused);
	}

	/// <summary>
	/// The SMS-disabled flag set below takes slot 4 out of the tab cycle in both directions.
	/// </summary>
	[Fact]
	public void AnInaccessibleTabIsSkippedAndTheJournalOpensOnTheRequestedPage()
	{
		var gm = Boot(false);
		StoryWorld.State();
		Audio();
		WriteDiary(0, "p1", "p2");
		// The menu built again, as on a scene load: the diary data stays from the first build.
		Journal();
		var journal = Journal();
		journal.AddPage(Page("p1"));
		journal.AddPage(Page("p2"));
		((DiaryTab)journal.m_tabs[0]).PagesAdded();
		// With this flag true the SMS tab in slot 4 counts as inaccessible.
		gm.m_gameStateManager.GetCurrentModel().SetFlag(T_7F8868E.c_smsDisabledVariable, true);
		Frames(1);

		// The first open in an episode shows the episode's first page; later ones the page asked for.
		gm.m_dawnUI.OpenJournal();
		Assert.True(journal.m_tabs[0].m_specific.transform.Find("p1").gameObject.activeSelf);
		T_E7B3064D.Singleton.CloseWindow(journal);
		// "P2" finds page p2, so the page lookup ignores case.
		gm.m_dawnUI.OpenJournal("P2");
		Assert.True(journal.m_tabs[0].m_specific.transform.Find("p2").gameObject.activeSelf);
		Assert.False(journal.m_tabs[0].m_specific.transform.Find("p1").gameObject.activeSelf);
		// kLocations is slot 3 here. NextTab from it skips the disabled slot 4 and wraps to the
		// diary, and PreviousTab from the diary skips slot 4 and lands back on slot 3.
		journal.ActivateTab(eJournalTab.kLocations);
		journal.NextTab();
		Assert.True(journal.m_tabs[0].gameObject.activeSelf);
		Assert.False(journal.m_tabs[4].gameObject.activeSelf);
		journal.PreviousTab();
		Assert.True(journal.m_tabs[3].gameObject.activeSelf);
	}

	// JRN-2
	[Fact]
	public void TheDiaryShowsOnlyUnlockedPagesAndPagesThroughThem()
	{
		var gm = Boot(false);
		var model = StoryWorld.State();
		Audio();
		WriteDiary(1, "p1", "p2", "p3");
		var journal = Journal();
		var diary = (DiaryTab)journal.m_tabs[0];
		foreach (string name in new[] { "p1", "p2", "p3" })
		{
			journal.AddPage(Page(name));
		}
		diary.PagesAdded();
		Frames(1);

		// The flag name keeps the page's node name, so unlocking "P2" sets Show_Pagep2.
		DiaryTab.JournalPageUnlocked("P2");
		Assert.True(model.GetFlag("Show_Pagep2"));
		diary.UpdatePageCount();
		// p2 is shown but not yet seen, so the diary tab shows its unread mark.
		diary.UpdateUnread();
		Assert.True(diary.m_unreadSprite.gameObject.activeSelf);

		gm.m_dawnUI.OpenJournal();
		Transform pages = diary.m_specific.transform;
		Assert.True(pages.Find("p2").gameObject.activeSelf);
		// Only p2 is unlocked, so the diary has one page and the count reads 1/1. Viewing it sets
		// the page's seen flag.
		Assert.Equal("DIARYTAB_CODE_PAGE 1/1", diary.m_pageNum.text);
		Assert.True(model.GetFlag("Seen_Pagep2"));

		DiaryTab.JournalPageUnlocked("p3");
		// OpenToTab refreshes the diary after p3's unlock, so paging counts two pages: p2 as 1/2
		// and p3 as 2/2.
		diary.OpenToTab();
		journal.NextPressed();
		Assert.True(pages.Find("p3").gameObject.activeSelf);
		Assert.False(pages.Find("p2").gameObject.activeSelf);
		Assert.Equal("DIARYTAB_CODE_PAGE 2/2", diary.m_pageNum.text);
		// Paging past the last unlocked page wraps to the first unlocked one, p2. p1 was never
		// unlocked and stays hidden.
		journal.NextPressed();
		Assert.True(pages.Find("p2").gameObject.activeSelf);
		Assert.False(pages.Find("p1").gameObject.activeSelf);
	}

	[Fact]
	public void APageFillsItsLabelsInOrderFromItsEntrysTexts()
	{
		var page = new GameObject("page").AddComponent<T_32AFC3D1>();
		page.m_labels = new[] { Label(page, "a"), Label(page, "b") };
		page.Setup(new T_6483A877 { nodeName = "p1" });
		Assert.False(page.Initialized);
		// Each triggered text fills the next empty label with its text and text key. With two
		// labels the page is Initialized only after the second.
		page.TextTriggered("Dear diary", "JOURNAL_P1_A");
		Assert.False(page.Initialized);
		page.TextTriggered("Today...", "JOURNAL_P1_B");
		// Once every label is filled, further texts change nothing.
		page.TextTriggered("ignored", "JOURNAL_P1_C");
		Assert.True(page.Initialized);
		Assert.Equal(new[] { "Dear diary", "Today..." }, page.m_labels.Select(l => l.text));
		Assert.Equal("JOURNAL_P1_B", page.m_labels[1].textKey);
		// ResetPage clears Initialized. Setting up again from the same Data leaves the labels
		// empty until new texts arrive.
		page.ResetPage();
		Assert.False(page.Initialized);
		page.Setup(page.Data);
		Assert.Equal(string.Empty, page.m_labels[0].text);
	}

	// The contact entry the SMS tab and the SMS window copy for each contact.
	private static T_EF99895D Contact()
	{
		// One contact row: a button, a name label and an unread-count label.
		return Place<T_EF99895D>(new GameObject("contact"), c =>
		{
			c.m_button = Button(c, "button");
			c.m_name = Label(c, "name");
			c.m_unreadCount = Label(c, "unread");
		});
	}

	// The message entry the SMS tab and the SMS window copy for each message.
	private static JournalSMSEntry Message()
	{
		return Place<JournalSMSEntry>(new GameObject("message"), m =>
		{
			m.m_contactPic = Child<UISprite>(m, "pic");
			m.m_contactName = Label(m, "name");
			m.m_messageLabel = Label(m, "text");
			m.m_timeStamp = Label(m, "time");
			m.m_background = Child<UISprite>(m, "background");
			m.m_backgroundLine = Child<UISprite>(m, "line");
			// The entry's tween group runs for 0.2, the reveal used when messages appear.
			m.m_tween = TweenGroup(m, "tween", 0.2f);
		});
	}

	// JRN-6
	[Fact]
	public void TheSmsTabListsContactsWithTheirUnreadCountsFromItsPool()
	{
		Boot(false);
		StoryWorld.State();
		Audio();
		// Five messages: Ann has two, Cara, Dan and Eve one each, and Eve's belongs to the
		// E2_Dream scene.
		WriteData("SMS.et.bytes", new[] { ("Ann", "c1"), ("Ann", "c2"), ("Cara", "r1"), ("Dan", "f1") }
			.Select(m => "{\"$type\":\"_15C6DD6D9.T_BFD9C065\",\"nodeName\":\"" + m.Item2 + "\",\"contact\":\"" + m.Item1 + "\"}")
			.Append("{\"$type\":\"_15C6DD6D9.T_BFD9C065\",\"nodeName\":\"d1\",\"contact\":\"Eve\",\"dreamScene\":\"E2_Dream\"}").ToArray());
		// The same setup builds the SMS tab for both journal builds below.
		Action<T_6BD5080F> smsTab = t =>
		{
			t.m_contact = Contact();
			t.m_contactGrid = Child<UIGrid>(t, "grid");
			t.m_contactScrollView = Child<UIPanel>(t, "contactsView").gameObject.AddComponent<UIDraggablePanel>();
			t.m_message = Message();
			t.m_messageTable = Child<UITable>(t, "messages");
			t.m_messageScrollView = Child<UIPanel>(t, "messagesView").gameObject.AddComponent<UIDraggablePanel>();
			t.m_arrowUp = Child<PanelInputHandler>(t, "up");
			t.m_arrowDown = Child<PanelInputHandler>(t, "down");
		};
		// The menu built again, as on a scene load: the SMS data stays from the first build.
		Journal(null, null, null, Tab("sms", smsTab));
		var tab = Tab("sms", smsTab);
		var journal = Journal(null, null, null, tab);
		// Dan's message is hidden and Cara's is marked seen. Outside the dream scene Eve's is not
		// listed, which leaves two rows: Ann with 2 unread and Cara with no count shown.
		foreach (T_BFD9C065 sms in T_6BD5080F.s_smsByContact.Values.SelectMany(c => c.Values))
		{
			sms.ShouldShow = sms.contact != "Dan";
			sms.Seen = sms.contact == "Cara";
		}
		Frames(1);

		journal.OpenWindow();
		journal.SMSTabClicked();
		var rows = tab.m_contactGrid.GetComponentsInChildren<T_EF99895D>();
		Assert.Equal(2, rows.Length);
		var ann = rows.Single(r => r.m_name.textKey == "Ann");
		Assert.Equal("2", ann.m_unreadCount.text);
		Assert.True(ann.m_unreadCount.gameObject.activeSelf);
		Assert.False(rows.Single(r => r.m_name.textKey == "Cara").m_unreadCount.gameObject.activeSelf);
		Assert.Equal("New00", ann.name);
		// The tab's selection list holds one button per listed contact, in row order, with Ann
		// first.
		Assert.Equal(2, tab.m_selection.m_buttons.Count);
		Assert.Same(ann.m_button, tab.m_selection.m_buttons[0]);
		Assert.True(tab.m_unreadSprite.gameObject.activeSelf);

		// Setting up the selection again reuses the pooled rows rather than adding new ones, so
		// the count stays 2.
		tab.SetupSelection();
		Assert.Equal(2, tab.m_contactGrid.GetComponentsInChildren<T_EF99895D>().Length);

		// Leaving the tab while a new SMS is still being revealed leaves the game paused.
		T_BFD9C065 c1 = T_6BD5080F.s_smsByContact["ann"]["c1"];
		foreach (string text in new[] { "Hi", "Where are you" })
		{
			c1.m_children.Add(new Game.SMSMessageAction { sender = "Ann", content = text, parent = c1 });
		}
		// With c1's show flag off, c1 is handled as a new message to be revealed when the journal
		// opens on its contact.
		c1.ShouldShow = false;
		T_E7B3064D.Singleton.CloseWindow(journal);
		journal.SetSMSContact("c1");
		T_A6E913D1.Instance.m_dawnUI.OpenJournalToSMS();
		// Opening on the SMS tab leaves timeScale at 1. Only leaving the tab mid-reveal drops it
		// to 0.
		Assert.Equal(1f, Time.timeScale);
		journal.NextTab();
		Assert.Equal(0f, Time.timeScale);

		// In a dream scene only that scene's messages are listed.
		T_A6E913D1.Instance.m_gameDataManager.currentScene = new JALVEVIA.T_D81BBCF4 { nodeName = "E2_Dream" };
		journal.SMSTabClicked();
		Assert.Equal(new[] { "Eve" }, tab.m_contactGrid.GetComponentsInChildren<T_EF99895D>().Select(r => r.m_name.textKey));
	}

	// JRN-10
	[Fact]
	public void JournalEntriesKeepTheirShownAndSeenFlagsUnderTheirKindsPrefix()
	{
		Boot(false);
		var model = StoryWorld.State();
		var entry = new T_BA92A050 { nodeName = "Diary5" };
		// A plain journal entry stores its flags under the node name itself, here as Show_Diary5
		// and Seen_Diary5.
		entry.ShouldShow = true;
		entry.Seen = true;
		Assert.True(model.GetFlag("Show_Diary5") && model.GetFlag("Seen_Diary5"));
		var sms = new T_BFD9C065 { nodeName = "Diary5", contact = "ann" };
		// An SMS with the same node name does not share those flags, because its flags carry an
		// "SMS" prefix.
		Assert.False(sms.ShouldShow);
		sms.ShouldShow = true;
		Assert.True(model.GetFlag("Show_SMSDiary5"));
		// Bio entries use a "Bio" prefix.
		Assert.True(new T_6468FA9D { nodeName = "Ann" }.SeenSaveName == "Seen_BioAnn");
		// A diary entry with a dream scene counts as shown with no flag set, while an entry
		// without one is hidden until its flag is set.
		Assert.True(new T_6483A877 { nodeName = "p9", dreamScene = "e2_dream" }.ShouldShow);
		Assert.False(new T_BA92A050 { nodeName = "Diary6" }.ShouldShow);
	}

	// JRN-11
	[Fact]
	public void TheChosenGraffitiIsPlacedAndShownOnItsJournalPage()
	{
		var gm = Boot(false);
		// graf_photo starts at 2, which the graffiti page variant below reads.
		StoryWorld.State(("graf_photo", 2));
		// The graffiti's variable is "graf_1", so the value set under "GRAF_1" is found
		// case-insensitively. A value of 1 selects images[1].
		gm.m_gameStateManager.SetFloatValue("GRAF_1", 1f);
		var images = new List<Material> { new Material(Shader.Find("Unlit/A")), new Material(Shader.Find("Unlit/B")), new Material(Shader.Find("Unlit/C")) };
		var graffiti = Place<T_DD71DED9>(new GameObject("graffiti"), g => { g.variableName = "graf_1"; g.graffitiImages = images; g.m_graffitiOffsets = new List<Vector3> { Vector3.zero, Vector3.zero, Vector3.zero }; });
		Frames(1);
		var renderer = graffiti.GetComponent<MeshRenderer>();
		Assert.True(renderer.enabled);
		Assert.Same(images[1], renderer.sharedMaterial);
		// A negative index turns the renderer off instead of choosing an image.
		graffiti.UpdateGraffitiFromIndex(-1);
		Assert.False(renderer.enabled);

		var variant = Place<T_3E9A2103>(new GameObject("variant"), v =>
		{
			v.m_variable = "graf_photo";
			v.m_graffiti = Enumerable.Range(0, 3).Select(i => new GameObject("g" + i)).ToArray();
			v.m_paper = Child<UITexture>(v, "paper");
		});
		var page = Place<T_EEF48696>(new GameObject("graffitiPage"), p => p.m_graffiti = new[] { variant });
		page.Setup();
		// graf_photo = 2 turns on only the third of the three graffiti objects, and the paper is
		// shown with it.
		Assert.Equal(new[] { false, false, true }, variant.m_graffiti.Select(g => g.activeSelf));
		Assert.True(variant.m_paper.gameObject.activeSelf);
	}

	// A tab's list of names: one button each, with its image, lock and unread marks.
	private static T_51AF6A60 Selection(Component tab, params string[] names)
	{
		var list = new GameObject("names");
		list.transform.SetParent(tab.transform, false);
		var buttons = new List<T_9E2FDFCF>();
		foreach (string name in names)
		{
			// Each name becomes one T_72D90E56 button holding its name, an image, a locked object
			// and an unread sprite.
			var button = Child<T_72D90E56>(list.transform, name);
			button.m_name = name;
			button.m_image = Child<UITexture>(button, "image");
			button.m_locked = new GameObject("locked");
			button.m_unread = Child<UISprite>(button, "unread");
			buttons.Add(button);
		}
		// The buttons list keeps the order of names, so m_buttons[0] is the first name given.
		return Place<T_51AF6A60>(list, m => m.m_buttons = buttons);
	}

	// JRN-3
	[Fact]
	public void ABioShowsOnceTheStoryUnlocksItAndIsMarkedSeenWhenRead()
	{
		Boot();
		var model = StoryWorld.State();
		Audio();
		// This unlock arrives before the bio data is written and read, and the assert after the
		// frames shows it is not kept.
		T_FA42AEAB.CharBioUnlocked("Ann");
		WriteData("CharacterBios.et.bytes", "{\"$type\":\"_15C6DD6D9.T_6468FA9D\",\"nodeName\":\"Ann\"}", "{\"$type\":\"_15C6DD6D9.T_6468FA9D\",\"nodeName\":\"Dan\"}");
		var people = Tab<T_FA42AEAB>("people", t => t.m_selection = Selection(t, "Ann", "Dan"));
		var journal = Journal(people);
		var annPage = new GameObject("annbiopage").AddComponent<T_32AFC3D1>();
		annPage.m_labels = new[] { Label(annPage, "text") };
		annPage.m_bioPage = true;
		journal.AddPage(annPage);
		Frames(12);
		Assert.False(T_FA42AEAB.s_charBioData["ann"].ShouldShow);

		// The table key is lower-cased ("ann"), while the flag keeps the entry's node name:
		// Show_BioAnn.
		T_FA42AEAB.CharBioUnlocked("ANN");
		Assert.True(model.GetFlag("Show_BioAnn"));
		journal.OpenWindow();
		journal.PeopleTabClicked();
		var ann = (T_72D90E56)people.m_selection.m_buttons[0];
		Assert.True(ann.m_unread.gameObject.activeSelf);
		// Dan was never unlocked, so his button stays disabled.
		Assert.True(ann.m_image.gameObject.activeSelf && !people.m_selection.m_buttons[1].enabled);
		people.m_selection.SelectedButton = ann;
		// Reading the selected bio shows its page and sets its seen flag. Other bio flags stay
		// unset.
		people.SelectInSelection();
		Assert.True(annPage.gameObject.activeSelf);
		Assert.True(model.GetFlag("Seen_BioAnn"));
		Assert.False(model.GetFlag("Seen_BioFrank"));
	}

	// JRN-9
	[Fact]
	public void TheTreasureMapShowsThePathWalkedAndStepsBackALayerAtATime()
	{
		var gm = Boot(false);
		var model = StoryWorld.State();
		T_2CD30DA2.s_posterData.Clear();
		// Filled inside the window's setup so the asserts can reach the four locations.
		T_E7B3AC18[] locations = null;
		var map = Window<T_2FD302B0>("TreasureMapWindow", w =>
		{
			locations = Enumerable.Range(0, 4).Select(i =>
			{
				var location = Child<T_E7B3AC18>(w, "location" + i);
				// Location i gets enum value i, so the location list and the button list share one
				// order.
				location.m_location = (T_2FD302B0.eFarewellLocation)i;
				location.m_map = w;
				location.m_path = new GameObject("path" + i);
				location.m_currentMarker = new GameObject("current" + i);
				location.m_highlight = new GameObject("highlight" + i);
				location.m_posterIcon = new GameObject("posters" + i);
				location.m_unlockTween = TweenGroup(location, "unlock", 0.5f);
				return location;
			}).ToArray();
			w.m_locations = locations;
			var menu = new GameObject("locations");
			menu.transform.SetParent(w.transform, false);
			w.m_buttons = Place<T_51AF6A60>(menu, m => m.m_buttons = locations.Cast<T_9E2FDFCF>().ToList());
			w.m_posters = Tab<T_724A327F>("posters", p =>
			{
				p.m_readParent = new GameObject("read");
				p.m_texture = Child<UITexture>(p, "texture");
				p.m_readLabel = Label(p, "readLabel");
			});
			// The map's options bar has eight buttons.
			w.m_options = Bar(w, 8);
			w.m_photos = Place<T_EEF48696>(new GameObject("photos"), p => p.m_graffiti = new T_3E9A2103[0]);
		});
		Frames(1);

		// With no current scene set, every location's path is shown. Opening also pauses the game
		// and records that the map was seen.
		map.OpenWindow();
		Assert.True(gm.Paused);
		Assert.True(locations.All(l => l.m_path.activeSelf));
		Assert.True(model.GetFlag("Journal_SeenMap"));
		map.ExitPressed();
		Assert.False(gm.Paused);

		// In the Backyard scene, paths 0 to 2 show and the current marker sits on location 2.
		// Location 2 is stored as the last map location and plays its unlock tween.
		gm.m_gameDataManager.currentScene = new JALVEVIA.T_D81BBCF4 { location = JALVEVIA.T_D81BBCF4.eLocation.Backyard };
		map.OpenWindow();
		Assert.Equal(new[] { true, true, true, false }, locations.Select(l => l.m_path.activeSelf));
		Assert.Equal(new[] { false, false, true, false }, locations.Select(l => l.m_currentMarker.activeSelf));
		Assert.Equal(2f, gm.m_gameStateManager.GetFloatValue("Journal_LastMapLoc", 0f));
		Assert.True(locations[2].m_unlockTween.m_tweens[0].enabled);
		Assert.DoesNotContain(locations, l => l.m_posterIcon.activeSelf);

		// The posters view hides the photos and clears every highlight while the location buttons
		// stay enabled.
		map.PostersPressed();
		Assert.False(map.m_photos.gameObject.activeSelf);
		Assert.True(locations.All(l => l.enabled && !l.m_highlight.activeSelf));
		map.m_buttons.SelectedButton = locations[1];
		// Back steps out of the posters view only: the photos and the current marker return and
		// the window stays open. A second Back closes the map.
		map.Back();
		Assert.True(map.m_photos.gameObject.activeSelf);
		Assert.True(locations[2].m_currentMarker.activeSelf);
		Assert.True(T_E7B3064D.Singleton.IsWindowOpen(map));
		map.Back();
		Assert.False(T_E7B3064D.Singleton.IsWindowOpen(map));
	}

	// The game data with episodes E1..En, numbered 1..n.
	private static void WriteEpisodes(int count)
	{
		WriteGameData(Enumerable.Range(1, count).Select(i => "{\"$type\":\"JALVEVIA.T_3502BF5D\",\"nodeName\":\"E" + i + "\",\"episodeNumber\":" + i + "}").ToArray());
	}

	// A poster art bundle (a folder the engine stand-in loads) holding the poster's texture.
	private static string WritePosterBundle(string texture)
	{
		// The bundle is a folder named after the lower-cased texture with a ".bytes" suffix,
		// holding one png named after the texture. The returned path is what the tests load.
		string dir = Path.Combine(Application.streamingAssetsPath, "Bundles", "Posters", texture.ToLowerInvariant() + ".bytes");
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, texture + ".png"), texture);
		return dir;
	}

	// A poster entry as the poster data holds it, with the text its read-out triggers.
	private static string Poster(string name, string texture, string text)
	{
		// The poster's single child carries the text that reading the poster shows.
		return "{\"$type\":\"_15C6DD6D9.T_76D7E5BB\",\"nodeName\":\"" + name + "\",\"textureName\":\"" + texture + "\",\"m_children\":[{\"$type\":\"_15C6DD6D9.T_8B65263E\",\"actionText\":\"" + text + "\"}]}";
	}

	// JRN-4
	[Fact]
	public void TheLocationsTabPagesThroughThePostersSeenThereAndUnloadsTheirArt()
	{
		Boot(false);
		StoryWorld.State();
		Audio();
		// The poster window of the UI scene reads the poster data.
		WriteData("Posters.et.bytes", Poster("lostcat", "Cat", "Lost cat"), Poster("band", "Band", "Band tonight"), Poster("fair", "Fair", "Fair"));
		// Creating the poster window makes it read the poster data, which fills s_posterData for
		// the calls below.
		Window<T_2CD30DA2>("PosterWindow");
		T_2CD30DA2.s_posterData["lostcat"].SetShouldShowAtLocation("Old Mill", true);
		T_2CD30DA2.s_posterData["band"].SetShouldShowAtLocation("Old Mill", true);
		T_2CD30DA2.s_posterData["fair"].SetShouldShowAtLocation("Junkyard", true);
		string cat = WritePosterBundle("Cat");
		WritePosterBundle("Band");
		var locations = Tab<T_724A327F>("locations", t =>
		{
			t.m_selection = Selection(t, "Old Mill", "Dorms");
			t.m_readParent = new GameObject("read");
			t.m_texture = Child<UITexture>(t, "texture");
			t.m_readLabel = Label(t, "readLabel");
		});
		var journal = Journal(null, null, locations);
		Frames(1);

		journal.OpenWindow();
		journal.LocationTabClicked();
		// Only a location with a poster seen there opens; the first one is selected.
		var mill = locations.m_selection.m_buttons[0];
		Assert.True(mill.enabled);
		Assert.False(locations.m_selection.m_buttons[1].enabled);
		locations.SelectInSelection();
		// The frames give the poster's art bundle time to load before its text and bundle are
		// checked.
		Frames(4);
		Assert.True(locations.m_specific.activeSelf);
		Assert.Equal("Lost cat", locations.m_readLabel.text);
		// The poster's art bundle is held: the engine refuses a second load of it.
		Assert.Null(AssetBundle.LoadFromFile(cat));

		journal.NextPressed();
		Assert.Equal("Band tonight", locations.m_readLabel.text);
		// On the last poster the options bar hides button 1.
		Assert.False(journal.m_options.m_buttons[1].gameObject.activeSelf);
		int pages = Played("UI_Page");
		// Unlike the recap tab, paging past the last poster neither wraps nor plays the page cue.
		journal.NextPressed();
		Assert.Equal("Band tonight", locations.m_readLabel.text);
		Assert.Equal(pages, Played("UI_Page"));
		// Selecting inside the shown poster opens its read view.
		locations.SelectInSpecific();
		Assert.True(locations.m_readParent.activeSelf);

		// Leaving unloads the posters' bundles; a bundle arriving late for a cleared page is unloaded.
		journal.ExitPressed();
		// The bundle loads again, which shows leaving the journal unloaded it.
		AssetBundle late = AssetBundle.LoadFromFile(cat);
		Assert.NotNull(late);
		// Art arriving for an empty poster entry is unloaded at once. The check below uses Unity's
		// == null, which is true for an unloaded object though the reference is not null.
		locations.PosterArtLoaded(late, new T_2CD30DA2.T_67A69C3C());
		Assert.True(late == null);
	}

	// JRN-5
	[Fact]
	public void TheRecapTabHasAPagePerEpisodeReachedAndPagingWraps()
	{
		// Episodes are written before Boot so the recap tab sees three of them.
		WriteEpisodes(3);
		var gm = Boot(false);
		Audio();
		var recap = Tab<T_8571341C>("recap", t =>
		{
			var names = new GameObject("episodes");
			names.transform.SetParent(t.transform, false);
			var buttons = new List<T_9E2FDFCF>();
			for (int i = 1; i <= 3; i++)
			{
				var button = Child<T_72D90E56>(names.transform, "E" + i);
				button.m_image = Child<UITexture>(button, "image");
				button.m_locked = new GameObject("locked");
				buttons.Add(button);
			}
			t.m_selection = Place<T_51AF6A60>(names, m => m.m_buttons = buttons);
			t.m_pages = Enumerable.Range(1, 3).Select(i => Place<T_EEF48696>(new GameObject("page" + i))).ToArray();
		});
		var journal = Journal(null, recap);
		Frames(1);
		GameStateModel model = gm.m_gameStateManager.GetCurrentModel();
		// Resetting the model first leaves exactly the two episodes added below as reached.
		model.ResetToInitial();
		model.AddEpisode("E1", EpisodePlaythroughModel.eEpisodePlayState.kFinished);
		model.AddEpisode("E2", EpisodePlaythroughModel.eEpisodePlayState.kInProgress);

		journal.OpenWindow();
		// In this build the recap tab sits in slot 2, the slot GraffitiTabClicked opens.
		journal.GraffitiTabClicked();
		var buttons = recap.m_selection.m_buttons;
		// E1 is finished and E2 in progress, so only their buttons show and E3's is hidden.
		Assert.Equal(new[] { true, true, false }, buttons.Select(b => b.gameObject.activeSelf));
		recap.SelectInSelection();
		Assert.Equal(new[] { true, false, false }, recap.m_pages.Select(p => p.gameObject.activeSelf));
		// Paging moves through the two reached pages only: 1, 2, then wrapping back to 1. Previous
		// from page 1 wraps to page 2.
		journal.NextPressed();
		Assert.Equal(new[] { false, true, false }, recap.m_pages.Select(p => p.gameObject.activeSelf));
		journal.NextPressed();
		Assert.Equal(new[] { true, false, false }, recap.m_pages.Select(p => p.gameObject.activeSelf));
		journal.PreviousPressed();
		Assert.Equal(new[] { false, true, false }, recap.m_pages.Select(p => p.gameObject.activeSelf));
	}

	// JRN-8
	[Fact]
	public void ThePosterViewerShowsTheModesPostersReadsThemAndLetsTheGraphGoOn()
	{
		WriteEpisodes(1);
		WriteData("Posters.et.bytes", Poster("LostCat", "Cat", "Lost cat"), Poster("Band", "Band", "Band tonight"));
		string cat = WritePosterBundle("Cat");
		WritePosterBundle("Band");
		var gm = Boot();
		StoryWorld.State();
		Audio();
		new GameObject("camera") { tag = "MainCamera" }.AddComponent<Camera>();
		var window = Window<T_2CD30DA2>("PosterWindow", w =>
		{
			w.m_displayImage = Child<UITexture>(w, "image");
			w.m_displayText = Label(w, "text");
			w.m_readParent = new GameObject("read");
			w.m_nextArrow = Child<UISprite>(w, "next");
			w.m_previousArrow = Child<UISprite>(w, "previous");
			w.m_options = Bar(w, 4);
		});
		Frames(12);
		// " lostcat\r\n" and "BAND" still match the posters LostCat and Band, so the names are
		// trimmed and compared without case.
		var node = new _15C6DD6D9._14FDF87F1.T_292E8302 { nodeName = "posters", posters = new T_951AB390 { nodeName = "wall", posters = new List<string> { " lostcat\r\n", "BAND" } } };
		var after = new StepNode("after");
		// Linking the poster node to "after" lets the graph move on once the viewer closes.
		StoryWorld.Connect(node, after);
		StoryWorld.Project(node, after);

		gm.m_graphManager.JumpToModeObject(node.modeObject);
		Frames(3);
		Assert.True(T_E7B3064D.Singleton.IsWindowOpen(window));
		Assert.True(gm.Paused);
		Assert.Equal("Lost cat", window.m_displayText.text);
		// On the first poster only the next arrow shows, and on the last only the previous arrow.
		Assert.True(window.m_nextArrow.gameObject.activeSelf && !window.m_previousArrow.gameObject.activeSelf);
		Assert.Null(AssetBundle.LoadFromFile(cat));

		window.NextPanel();
		Assert.Equal("Band tonight", window.m_displayText.text);
		Assert.True(!window.m_nextArrow.gameObject.activeSelf && window.m_previousArrow.gameObject.activeSelf);
		window.ReadPressed();
		Assert.True(window.m_readParent.activeSelf);
		// The read view hides option button 2.
		Assert.False(window.m_options.m_buttons[2].gameObject.activeSelf);
		// The first Back only leaves the read view. The second closes the window, marks the node's
		// poster as closed and unloads the bundle.
		window.BackPressed();
		Assert.False(window.m_readParent.activeSelf);
		Assert.True(T_E7B3064D.Singleton.IsWindowOpen(window));

		window.BackPressed();
		Assert.False(T_E7B3064D.Singleton.IsWindowOpen(window));
		Assert.True(node.m_posterClosed);
		Assert.NotNull(AssetBundle.LoadFromFile(cat));
		// One frame after closing, the graph has moved to the next node and the game is no longer
		// paused.
		Frames(1);
		Assert.Same(after, gm.m_graphManager.CurrentGraphNode);
		Assert.False(gm.Paused);
	}

	// A burner SMS of the given contact, shown, with its lines as children, as the scene project holds it.
	private static T_BFD9C065 Burner(string name, params (string sender, string content)[] lines)
	{
		// The contact keeps "Damon" while the table key below is lower-cased "damon". Each line
		// becomes one SMS message child.
		var sms = new T_BFD9C065 { nodeName = name, contact = "Damon" };
		foreach (var (sender, content) in lines)
		{
			sms.m_children.Add(new Game.SMSMessageAction { sender = sender, content = content, parent = sms });
		}
		if (!T_6BD5080F.s_smsByContact.ContainsKey("damon"))
		{
			T_6BD5080F.s_smsByContact.Add("damon", new Dictionary<string, T_BFD9C065>());
		}
		// Dictionary.Add throws on a repeated name, so each burner SMS needs its own name.
		T_6BD5080F.s_smsByContact["damon"].Add(name, sms);
		// Setting the show flag writes game state, so the story state must be booted before this
		// is called.
		sms.ShouldShow = true;
		return sms;
	}

	// JRN-7
	[Fact]
	public void TheBurnerPhoneListsItsThreadInOrderAndRevealsANewMessageWithTypingSound()
	{
		WriteEpisodes(1);
		var gm = Boot();
		StoryWorld.State();
		Audio();
		new GameObject("camera") { tag = "MainCamera" }.AddComponent<Camera>();
		Journal();
		var phone = Window<SMSWindow>("BurnerSMSWindow", w =>
		{
			w.m_arrowUp = Child<PanelInputHandler>(w, "up");
			w.m_arrowDown = Child<PanelInputHandler>(w, "down");
			w.m_options = Bar(w, 3);
			w.m_contactMenu = Menu(w, 0);
			w.m_contact = Contact();
			w.m_contactGrid = Child<UIGrid>(w, "grid");
			w.m_contactScrollView = Child<UIPanel>(w, "contactsView").gameObject.AddComponent<UIDraggablePanel>();
			w.m_messagesParent = new GameObject("messages");
			w.m_message = Message();
			w.m_messageTable = Child<UITable>(w, "table");
			w.m_messageScrollView = Child<UIPanel>(w, "messagesView").gameObject.AddComponent<UIDraggablePanel>();
		});
		Frames(12);
		Burner("b1", ("Damon", "Where are you"));
		Burner("b2", ("Damon", "Answer me"));
		var state = gm.m_gameStateManager;
		// The order values put b2 (0) before b1 (1), so the thread reads "Answer me" then "Where
		// are you".
		state.SetFloatValue("BurnerSMSOrder_b1", 1);
		state.SetFloatValue("BurnerSMSOrder_b2", 0);
		var windows = T_E7B3064D.Singleton;
		// Rows are ordered by GameObject name so their texts can be compared in a fixed order.
		Func<string[]> rows = () => phone.m_messageTable.GetComponentsInChildren<JournalSMSEntry>().OrderBy(r => r.name).Select(r => r.m_messageLabel.text).ToArray();

		// With BurnerSMSIndex at 0, option button 1 is hidden and Exit does not close the phone,
		// so it is closed by name.
		state.SetFloatValue("BurnerSMSIndex", 0);
		gm.m_dawnUI.OpenBurnerSMS();
		Assert.True(gm.Paused);
		Assert.False(phone.m_options.m_buttons[1].gameObject.activeSelf);
		phone.ExitPressed();
		Assert.True(windows.IsWindowOpen(phone));
		windows.CloseWindow("BurnerSMSWindow");

		// At index 2 the button shows and Damon is listed. Opening his thread marks b1 as seen,
		// and Exit now closes the phone.
		state.SetFloatValue("BurnerSMSIndex", 2);
		gm.m_dawnUI.OpenBurnerSMS();
		Assert.True(phone.m_options.m_buttons[1].gameObject.activeSelf);
		Assert.Equal("Damon", phone.m_contactGrid.GetComponentInChildren<T_EF99895D>().m_name.textKey);
		phone.SelectPressed();
		Assert.Equal(new[] { "Answer me", "Where are you" }, rows());
		Assert.True(T_6BD5080F.s_smsByContact["damon"]["b1"].Seen);
		phone.ExitPressed();
		Assert.False(windows.IsWindowOpen(phone));

		// A new SMS opens on its thread: its first line at once, each later one after typing dots, the
		// typing sound running only while the player's own line is typed.
		SMSWindow.s_newSMS = Burner("b3", ("Damon", "Now"), ("Chloe", "Coming"), ("Damon", "Outside"));
		// b3 comes third in order, after b2 and b1.
		state.SetFloatValue("BurnerSMSOrder_b3", 2);
		state.SetFloatValue("BurnerSMSIndex", 3);
		gm.m_dawnUI.OpenBurnerSMS();
		Assert.Equal(new[] { "Answer me", "Where are you", "Now" }, rows());
		var typing = CriAtomExPlayback.Playing().Single(p => p.cueName == "SMS_Write");
		// After seven frames a typing dot follows "Now" and the SMS_Write cue is playing unpaused.
		Frames(7);
		Assert.Equal(new[] { "Answer me", "Where are you", "Now", "." }, rows());
		Assert.False(typing.IsPaused());
		// Thirty frames later Chloe's "Coming" is in, SMS_Send has played once and the typing cue
		// is paused while the next dot waits.
		Frames(30);
		Assert.Equal(new[] { "Answer me", "Where are you", "Now", "Coming", "." }, rows());
		Assert.True(typing.IsPaused());
		Assert.Equal(1, Played("SMS_Send"));
		// The last line replaces the dot, SMS_Write is no longer playing and SMS_Receive has
		// played once.
		Frames(30);
		Assert.Equal("Outside", rows().Last());
		Assert.Equal(0, Played("SMS_Write"));
		Assert.Equal(1, Played("SMS_Receive"));

		// Back while a new SMS is still being revealed leaves the game paused.
		windows.CloseWindow("BurnerSMSWindow");
		SMSWindow.s_newSMS = Burner("b4", ("Damon", "Hurry"), ("Damon", "Up"));
		state.SetFloatValue("BurnerSMSOrder_b4", 3);
		state.SetFloatValue("BurnerSMSIndex", 4);
		gm.m_dawnUI.OpenBurnerSMS();
		Frames(7);
		Assert.Equal(".", rows().Last());
		phone.BackInSpecific();
		Assert.True(gm.Paused);
		Assert.Equal(0f, Time.timeScale);

		var switcher = Window<T_E9B1E86A>("BurnerWindow", w =>
		{
			w.m_smsPlaceholder = new GameObject("sms");
			w.m_journalPlaceholder = new GameObject("journal");
			w.m_activeMenu = T_E9B1E86A.eMenus.kSMS;
		});
		Frames(1);
		// Opening with kSMS as the active menu shows the SMS placeholder. AdvanceMenu switches to
		// the journal placeholder and hides the SMS one.
		switcher.OpenWindow();
		Assert.True(switcher.m_smsPlaceholder.activeSelf && !switcher.m_journalPlaceholder.activeSelf);
		switcher.AdvanceMenu();
		Assert.True(switcher.m_journalPlaceholder.activeSelf && !switcher.m_smsPlaceholder.activeSelf);
	}
}
