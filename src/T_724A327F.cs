/*
 * Implements a poster-viewer tab. Its selection list holds named locations, and its page view
 * pages through the posters whose data says they show at the chosen location. SetupSpecific takes
 * pooled poster holders and starts an asset bundle load for each one. PosterArtLoaded later fills
 * in each texture and redraws the page if it belongs to the current poster. TextTriggered collects
 * the read-out text that SetupPage's traversal produces into the read label. That label decides
 * whether the read panel can open. ClearPosters unloads the posters and returns the holders to the
 * pool whenever the tab is left or the location view is exited.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class T_724A327F : T_87122939
{
	public override void Init()
	{
		// The base initialisation and the static location list only run when a main window is
		// attached; the farewell path works without one.
		if (m_window != null)
		{
			base.Init();
			s_locations.AddRange(m_buttonNames);
		}
		// The pool is created only once, so calling Init again reuses the same holders.
		if (m_objectPool == null)
		{
			m_objectPool = new T_9567814B<T_2CD30DA2.T_67A69C3C>();
			m_objectPool.Init(c_poolSize);
		}
		m_readParent.gameObject.SetActive(false);
	}

	public override void SetupSelection()
	{
		base.SetupSelection();
		// A location counts as available if at least one poster in the shared poster data should
		// show there. Its matching tab button is then unlocked with no unread mark. The inner
		// break stops at the first matching poster.
		for (int i = 0; i < m_buttonNames.Count; i++)
		{
			foreach (KeyValuePair<string, _15C6DD6D9.T_76D7E5BB> keyValuePair in T_2CD30DA2.s_posterData)
			{
				if (keyValuePair.Value.ShouldShowAtLocation(m_buttonNames[i]))
				{
					m_availableLocations.Add(m_buttonNames[i]);
					for (int j = 0; j < m_tabButtons.Count; j++)
					{
						if (m_tabButtons[j].m_name.Equals(m_buttonNames[i]))
						{
							m_tabButtons[j].Setup(false);
							break;
						}
					}
					break;
				}
			}
		}
		// The select option is offered only when at least one location has posters.
		m_window.ShowOptions(false, false, m_availableLocations.Count > 0, true, "Global_UI_Select", true);
		m_selection.ResetMenu();
	}

	/// <summary>
	/// This does not call the base SetupSpecific, so no page is drawn here. Each page is drawn by
	/// PosterArtLoaded once the current poster's bundle arrives.
	/// </summary>
	public override void SetupSpecific()
	{
		if (!string.IsNullOrEmpty(m_selectedLocation))
		{
			// Holders from any earlier location are released before new ones are reserved.
			ClearPosters();
			foreach (KeyValuePair<string, _15C6DD6D9.T_76D7E5BB> keyValuePair in T_2CD30DA2.s_posterData)
			{
				if (keyValuePair.Value.ShouldShowAtLocation(m_selectedLocation))
				{
					T_2CD30DA2.T_67A69C3C poster = m_objectPool.ReserveObject();
					poster.m_poster = keyValuePair.Value;
					m_posters.Add(poster);
				}
			}
			m_numPages = m_posters.Count;
			// With no matching posters, the view stays on the selection list.
			if (m_numPages > 0)
			{
				LoadPosterBundles();
				if (m_window != null)
				{
					m_selection.gameObject.SetActive(false);
					m_specific.gameObject.SetActive(true);
					UpdateUnread();
				}
			}
		}
	}

	public override void SetupPage()
	{
		base.SetupPage();
		m_readParent.gameObject.SetActive(false);
		if (m_posters.Count > m_currentPage && m_posters[m_currentPage].m_texture != null)
		{
			// The aspect ratio is freed so that SetUITexture can size the widget from the texture.
			// It is then locked to height, so setting the height rescales the width.
			m_texture.keepAspectRatio = UIWidget.AspectRatioSource.Free;
			T_531F2DD3.SetUITexture(m_texture, m_posters[m_currentPage].m_texture, true);
			m_texture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
			// The height is 570, but never more than the texture's own height. For example, a
			// 1920x1080 texture gets height 570 and width about 1013. That is over 1000, so the
			// width is pinned to 1000 and the height follows to about 562.
			m_texture.height = Mathf.Clamp(c_posterHeight, 2, m_posters[m_currentPage].m_texture.height);
			if (m_texture.width > c_maxPosterWidth)
			{
				m_texture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
				m_texture.width = c_maxPosterWidth;
			}
		}
		else
		{
			m_texture.mainTexture = null;
		}
		// The label is cleared before the traversal so that TextTriggered rebuilds it for this
		// page only. The read option below is enabled only if the label has text by then.
		m_readLabel.text = string.Empty;
		m_posters[m_currentPage].m_poster.m_actionObjectsOnly = true;
		m_posters[m_currentPage].m_poster.InstantTraversal();
		if (m_window != null)
		{
			m_window.ShowOptions(m_currentPage > 0, m_currentPage < m_numPages - 1, !string.IsNullOrEmpty(m_readLabel.text), false, "GLOBAL_UI_READ", false);
		}
		else if (m_farewellWindow != null)
		{
			m_farewellWindow.SetOptions(m_currentPage > 0, m_currentPage < m_numPages - 1, !string.IsNullOrEmpty(m_readLabel.text), false, false);
		}
	}

	public override void SelectInSelection()
	{
		T_72D90E56 button = m_selection.SelectedButton as T_72D90E56;
		m_selectedLocation = button.m_name;
		// A location without posters is ignored. A valid choice always starts on the first poster.
		if (!string.IsNullOrEmpty(m_selectedLocation) && m_availableLocations.Contains(m_selectedLocation))
		{
			m_currentPage = 0;
			m_selectedIndex = m_selection.SelectedButtonIndex;
			base.SelectInSelection();
		}
	}

	public override void SelectInSpecific()
	{
		// The read panel opens only when the current poster has produced text, and all navigation
		// options are hidden while it is open.
		if (!string.IsNullOrEmpty(m_readLabel.text))
		{
			base.SelectInSpecific();
			m_readParent.gameObject.SetActive(true);
			if (m_window != null)
			{
				m_window.ShowOptions(false, false, false, false, "GLOBAL_UI_READ", true);
			}
			else if (m_farewellWindow != null)
			{
				m_farewellWindow.SetOptions(false, false, false, false, false);
			}
		}
	}

	/// <summary>
	/// Unlike the base tab, paging stops at the first and last poster instead of wrapping around.
	/// </summary>
	public override void LeftInSpecific()
	{
		if (m_currentPage > 0)
		{
			m_currentPage--;
			SetupPage();
			CriAudioManager.Singleton.Play(T_7F8868E.s_pageParams, 0L, -1f, false);
		}
	}

	public override void RightInSpecific()
	{
		if (m_currentPage < m_numPages - 1)
		{
			m_currentPage++;
			SetupPage();
			CriAudioManager.Singleton.Play(T_7F8868E.s_pageParams, 0L, -1f, false);
		}
	}

	public override void TextTriggered(_15C6DD6D9.T_311FD922 node, string text, string locKey)
	{
		base.TextTriggered(node, text, locKey);
		// Text from nodes other than the current page's poster is ignored. Successive pieces of
		// text are joined with newlines.
		if (m_posters[m_currentPage].m_poster == node)
		{
			if (!string.IsNullOrEmpty(m_readLabel.text))
			{
				m_readLabel.text += "\n";
			}
			if (T_A7F32A9D.s_useLocalization)
			{
				m_readLabel.text += T_A7F32A9D.Get(locKey);
			}
			else
			{
				m_readLabel.text += text;
			}
		}
	}

	public override void BackInSpecific()
	{
		// Back works in two steps: it first closes an open read panel and restores the page
		// options, and a second back returns to the selection and releases the posters.
		if (m_readParent.gameObject.activeSelf)
		{
			m_readParent.gameObject.SetActive(false);
			if (m_window != null)
			{
				m_window.ShowOptions(m_currentPage > 0, m_currentPage < m_numPages - 1, !string.IsNullOrEmpty(m_readLabel.text), false, "GLOBAL_UI_READ", false);
			}
			else if (m_farewellWindow != null)
			{
				m_farewellWindow.SetOptions(m_currentPage > 0, m_currentPage < m_numPages - 1, !string.IsNullOrEmpty(m_readLabel.text), false, false);
			}
		}
		else
		{
			base.BackInSpecific();
			ClearPosters();
		}
	}

	/// <summary>
	/// Entry point used without the selection list: it opens the given location at its first
	/// poster.
	/// </summary>
	public void SetupFarewellPosters(string location)
	{
		m_selectedLocation = location;
		m_currentPage = 0;
		SetupSpecific();
	}

	private void LoadPosterBundles()
	{
		for (int i = 0; i < m_posters.Count; i++)
		{
			m_posters[i].m_bundle = new T_A657315E();
			// The bundle name is "Posters/" followed by the lower-cased texture name and the
			// bundle postfix. The holder is passed as user data so the callback can find its
			// poster.
			m_posters[i].m_bundle.bundleName = "Posters/" + m_posters[i].m_poster.GetTextureName().ToLowerInvariant() + T_317B260D.BUNDLE_POSTFIX;

			SimpleBundleLoader.LoadDLCBundle(m_posters[i].m_bundle.bundleName, new SimpleBundleLoader.BundleLoadedCallback(PosterArtLoaded), m_posters[i]);
		}
	}

	public bool PosterArtLoaded(AssetBundle bundle, object userData)
	{
		T_2CD30DA2.T_67A69C3C poster = userData as T_2CD30DA2.T_67A69C3C;
		if (poster != null)
		{
			// The holder may no longer be listed because the posters were cleared or the location
			// changed since the load started. In that case the late bundle is unloaded together
			// with its loaded assets.
			if (!m_posters.Contains(poster))
			{
				if (bundle != null)
				{
					bundle.Unload(true);
				}
			}
			else
			{
				if (bundle == null)
				{
					// A failed load leaves the page without a texture. The page is still redrawn,
					// which clears the shown image and updates the options.
					poster.m_texture = null;
					if (poster == m_posters[m_currentPage])
					{
						SetupPage();
					}
					return true;
				}
				poster.m_bundle.assetBundle = bundle;
				string name = poster.m_poster.GetTextureName();
				// Only the part after the last slash names the asset inside the bundle, so "a/b/c"
				// loads "c".
				int slashIndex = name.LastIndexOf("/");
				if (slashIndex > -1)
				{
					name = name.Substring(slashIndex + 1);
				}
				poster.m_texture = (poster.m_bundle.assetBundle.LoadAsset(name, typeof(Texture2D)) as Texture2D);
				if (poster == m_posters[m_currentPage])
				{
					SetupPage();
				}
			}
		}
		// The callback returns true in every case.
		return true;
	}

	public void ClearPosters()
	{
		m_texture.mainTexture = null;
		m_readParent.gameObject.SetActive(false);
		for (int i = 0; i < m_posters.Count; i++)
		{
			if (m_posters[i] != null)
			{
				m_posters[i].Unload();
			}
		}
		m_posters.Clear();
		// The holders are returned to the pool only after each one has unloaded its content.
		m_objectPool.FreeAll();
	}

	public override void ExitTab()
	{
		// ResetTab locks the buttons and forgets the available locations; the posters are then
		// released as well.
		base.ResetTab();
		ClearPosters();
	}

	private const int c_posterHeight = 570;

	private const int c_maxPosterWidth = 1000;

	private const int c_poolSize = 15;

	public static List<string> s_locations = new List<string>();

	public UITexture m_texture;

	public T_A243E23D m_readLabel;

	public GameObject m_readParent;

	public T_2FD302B0 m_farewellWindow;

	private List<T_2CD30DA2.T_67A69C3C> m_posters = new List<T_2CD30DA2.T_67A69C3C>();

	public T_9567814B<T_2CD30DA2.T_67A69C3C> m_objectPool;
}
