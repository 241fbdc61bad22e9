using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class MovieTests : EngineTest
{
	private T_A6E913D1 m_gameMaster;

	public MovieTests()
	{
		CriWare.Reset();
	}

	public override void Dispose()
	{
		base.Dispose();
		CriWare.Reset();
	}

	// The boot scene: main camera, GameMaster, CRI and the audio manager (movies pause and resume
	// the game's sounds), the UI's fade window, and the movie files StreamingAssets/video/<name>.usm, one second each.
	private void Boot(params string[] movies)
	{
		var camera = new GameObject("Main Camera", typeof(Camera));
		camera.tag = "MainCamera";
		T_E7B3064D.s_uiSceneLoaded = null; // a fresh process: no handler of an earlier GameMaster
		m_gameMaster = new GameObject("GameMaster").AddComponent<T_A6E913D1>();
		Debug.logger.logEnabled = true;
		new GameObject("CriWareInitializer").AddComponent<CriWareInitializer>().Initialize();
		new GameObject("AudioManager").AddComponent<CriAudioManager>();
		// The UI scene's fade window, which the movie fades through.
		Place<T_9A8C5124>(new GameObject("TransitionWindow"), w => w.m_fade = new GameObject("Fade").AddComponent<UISprite>());
		string folder = Path.Combine(Application.streamingAssetsPath, "video");
		Directory.CreateDirectory(folder);
		foreach (string movie in movies)
		{
			File.WriteAllBytes(Path.Combine(folder, movie + ".usm"), new byte[] { 0 });
			CriMana.Player.DeclareMovie(movie + ".usm", 30);
		}
	}

	// The movie quad of the movie window's prefab: a widget with the movie renderer and the
	// foreground fade quad under it.
	internal static MovieWindow MovieWindowObject()
	{
		var windowObject = new GameObject("MovieWindow");
		windowObject.SetActive(false);
		var parent = new GameObject("MoviePlayerParent").AddComponent<UIWidget>();
		parent.transform.SetParent(windowObject.transform);
		var quad = new GameObject("Movie", typeof(MeshRenderer));
		quad.transform.SetParent(parent.transform);
		quad.GetComponent<MeshRenderer>().material = new Material(Shader.Find("Unlit/Texture"));
		var fade = new GameObject("Foreground", typeof(MeshRenderer));
		fade.transform.SetParent(parent.transform);
		fade.GetComponent<MeshRenderer>().material = new Material(Shader.Find("Unlit/Color"));
		var window = windowObject.AddComponent<MovieWindow>();
		window.m_moviePlayerParent = parent;
		window.m_renderer = quad.GetComponent<MeshRenderer>();
		window.m_foregroundTween = fade.AddComponent<TweenAlpha>();
		window.m_movieMaterial = new Material(Shader.Find("Unlit/Texture"));
		windowObject.SetActive(true);
		return window;
	}

	private static Queue<CriMovieManager.CriMoviePeram> Queue(params string[] videos)
	{
		var queue = new Queue<CriMovieManager.CriMoviePeram>();
		foreach (string video in videos)
			queue.Enqueue(new CriMovieManager.CriMoviePeram(video, 0.5f, 0.5f, new Color32(0, 0, 0, 255), new Color32(0, 0, 0, 255), CriAudioManager.CriPlayParams.DefaultPerams()));
		return queue;
	}

	private static CriMovieManager MovieHandler()
	{
		T_E7B3064D.s_uiSceneLoaded = null;
		new GameObject("MovieHandler").AddComponent<T_8693D483>();
		MovieWindowObject();
		T_E7B3064D.s_uiSceneLoaded();
		T_8693D483.GetFreeManager();
		return T_8693D483.Current();
	}

	// MOV-1: the movie manager prepares, plays and finishes a queued movie, and mutes it while
	// the game has no focus.
	[Fact]
	public void MovieManagerPlaysAQueuedMovieToTheEnd()
	{
		Boot("Intro");
		CriMovieManager manager = MovieHandler();
		bool finished = false;
		CriMovieManager.OnMovieFinished += () => finished = true;
		Assert.True(manager.PlayQuad(Queue("Intro.usm")));
		Assert.True(m_gameMaster.Paused);
		Frames(5);
		CriManaMovieMaterial player = manager.GetComponentInChildren<CriManaMovieMaterial>();
		Assert.Equal(CriMana.Player.Status.Playing, player.player.status);
		PlayerLoop.Broadcast("OnApplicationFocus", false);
		Assert.Equal(0f, player.player.volume);
		Frames(12);
		Assert.True(finished);
		Assert.False(manager.Playing);
		Assert.False(m_gameMaster.Paused);
	}

	[Fact]
	public void MovieManagerRefusesMissingFilesAndEmptyQueues()
	{
		Boot();
		CriMovieManager manager = MovieHandler();
		Assert.False(manager.PlayQuad(Queue("Missing.usm")));
		Assert.Contains("Missing.usm was not found ", PlayerLoop.Log);
		Assert.False(manager.PlayQuad(Queue()));
		Assert.False(manager.Playing);
	}

	// MOV-2: the movie handler builds its player from the movie window's quad once the UI has
	// loaded and hands it out.
	[Fact]
	public void MovieHandlerHandsOutThePlayerBuiltForTheWindow()
	{
		Boot();
		CriMovieManager manager = MovieHandler();
		Assert.NotNull(manager);
		Assert.Same(T_8693D483.s_renderer, manager.m_renderer);
		Assert.Same(T_8693D483.s_foregroundTween, manager.m_foregroundTween);
		T_8693D483.GetFreeManager();
		Assert.Same(manager, T_8693D483.Current());
	}

	// MOV-3: the movie window opens over the game while its movie plays and closes at the end.
	[Fact]
	public void MovieWindowOpensForItsMovieAndClosesAfterIt()
	{
		Boot("Intro");
		MovieHandler();
		MovieWindow window = T_E7B3064D.Singleton.GetWindow<MovieWindow>("MovieWindow");
		Assert.True(window.MovieExists("Intro.usm"));
		Assert.False(window.MovieExists("Outro.usm"));
		window.PlayMovie(Queue("Intro.usm"));
		Assert.True(T_E7B3064D.Singleton.IsWindowOpen("MovieWindow"));
		Assert.Equal(eGameMode.kVideo, m_gameMaster.m_gameModeManager.CurrentMode);
		Frames(20);
		Assert.False(T_E7B3064D.Singleton.IsWindowOpen("MovieWindow"));
		Assert.NotEqual(eGameMode.kVideo, m_gameMaster.m_gameModeManager.CurrentMode);
	}

	// MOV-4: back-to-back cutscene nodes play as one queue from the movie window, and the last
	// one exits when the queue has played.
	[Fact]
	public void CutsceneNodesPlayTheirMoviesAsOneQueue()
	{
		Boot("Intro", "Outro");
		m_gameMaster.m_graphManager.m_continuousPlayMode = true;
		MovieHandler();
		var intro = new JALVEVIA._14FDF87F1.T_D7ACC84B { videoFile = "Intro", fadeInTime = -1f, fadeOutTime = 0f };
		var outro = new JALVEVIA._14FDF87F1.T_D7ACC84B { videoFile = "Outro.usm", fadeInTime = 0f, fadeOutTime = 0f };
		var after = new _169E4A3E._165972D5F.T_F21F6473();
		intro.AddOutputConnection(new _169E4A3E._165972D5F.T_7808CA07 { to = outro });
		outro.AddOutputConnection(new _169E4A3E._165972D5F.T_7808CA07 { to = after });
		Assert.Equal("Intro.usm", intro.videoFile);
		Assert.Equal(0f, intro.fadeInTime);

		intro.Enter(null);
		Assert.True(intro.ShouldExit());
		Assert.False(T_E7B3064D.Singleton.IsWindowOpen("MovieWindow"));
		outro.Enter(intro);
		Assert.True(T_E7B3064D.Singleton.IsWindowOpen("MovieWindow"));
		Assert.False(outro.ShouldExit());

		var files = new List<string>();
		for (int i = 0; i < 60 && !outro.ShouldExit(); i++)
		{
			Frames(1);
			foreach (CriManaMovieMaterial player in T_8693D483.Current().GetComponentsInChildren<CriManaMovieMaterial>())
			{
				string file = Path.GetFileName(player.player.currentFile ?? string.Empty);
				if (file.Length > 0 && !files.Contains(file)) files.Add(file);
			}
		}
		Assert.True(outro.ShouldExit());
		Assert.Equal(new[] { "Intro.usm", "Outro.usm" }, files);

		// Without continuous play a single cutscene still plays its movie.
		m_gameMaster.m_graphManager.m_continuousPlayMode = false;
		outro.Enter(intro);
		Assert.True(T_E7B3064D.Singleton.IsWindowOpen("MovieWindow"));
	}

	// MOV-5: a movie texture on a scene renderer plays with the main timeline; Alt+V stops it.
	[Fact]
	public void MovieTextureFollowsTheTimelineAndStopsOnAltV()
	{
		Boot();
		new GameObject("Timelines").AddComponent<T_14474339>();
		new GameObject("Keyboard").AddComponent<T_7642E9D5>();
		var movie = new MovieTexture();
		var screen = new GameObject("Screen", typeof(MeshRenderer));
		screen.GetComponent<MeshRenderer>().material = new Material(Shader.Find("Unlit/Texture")) { mainTexture = movie };
		screen.AddComponent<T_BD73AAED>();
		T_14474339.UpdateTimelines(TimelineGamePlayState.Play);
		Frames(2);
		Assert.True(movie.isPlaying);
		PlayerLoop.PressKey(KeyCode.LeftAlt);
		PlayerLoop.PressKey(KeyCode.V);
		Frames(1);
		Assert.False(movie.isPlaying);
	}

	// MOV-6: a video button shows the coming-soon art for a video that is not out yet.
	[Fact]
	public void VideoButtonShowsComingSoonForAnUnreleasedVideo()
	{
		Boot();
		var buttonObject = new GameObject("Video");
		var comingSoon = new GameObject("ComingSoon");
		var playable = new GameObject("Playable");
		var button = Place<T_719FBC8E>(buttonObject, b =>
		{
			b.m_label = new GameObject("Label").AddComponent<T_A243E23D>();
			b.m_comingSoonTitle = new GameObject("Title").AddComponent<T_A243E23D>();
			b.m_buttonKeyArt = new GameObject("KeyArt").AddComponent<UITexture>();
			b.m_comingSoon = comingSoon;
			b.m_playable = playable;
			b.m_frameAnim = new GameObject("Frame").AddComponent<UISpriteAnimation>();
		});
		button.Setup(new JALVEVIA.T_217E2223 { nameKey = "EXTRAS_VIDEO_1", available = false });
		Assert.True(comingSoon.activeSelf);
		Assert.False(playable.activeSelf);
		Assert.Equal("EXTRAS_VIDEO_1", button.m_comingSoonTitle.text);
	}
}
