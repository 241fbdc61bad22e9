/*
 * Drives a horizontally scrolling strip of scene buttons for one episode. Setup fills m_sceneData
 * from the episode, and SetupEpisode takes one pooled button per entry, binds it to its data and
 * hands it to the button menu, which calls back into SceneHighlighted as the highlight moves. The
 * grid's x position is the shared scroll state: it runs from 0 at the left end down to m_minGridX.
 * Held arrows step it directly, while clicked arrows and highlights animate it through the slider
 * tween. UpdateArrows shows each arrow only while scrolling that way is still possible, and Back
 * releases everything and hides the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class T_41D528F1 : MonoBehaviour
{
	public CollectorSceneSelect m_scene;
	public T_51AF6A60 m_buttonMenu;
	public EpisodeSelectWindow m_window;
	public PanelInputHandler m_leftArrow;
	public PanelInputHandler m_rightArrow;
	public UIGrid m_sceneGrid;
	public T_2C4BC087 m_sceneSlider;
	public T_A243E23D m_sceneTitle;
	public T_A243E23D m_sceneDescription;
	public T_A243E23D m_collectableModeDescLabel;
	public List<JALVEVIA.T_D81BBCF4> m_sceneData = new List<JALVEVIA.T_D81BBCF4>();

	private T_6324229 m_scenePool;
	private List<CollectorSceneSelect> m_sceneButtons = new List<CollectorSceneSelect>();
	private CollectorSceneSelect m_highlightedScene;

	/// <summary>
	/// Lowest grid x that arrow scrolling allows, recomputed per episode in SetupEpisode; the upper
	/// limit is 0.
	/// </summary>
	private float m_minGridX;
	/// <summary>
	/// Edges of the visible area, fixed in Awake; SceneHighlighted offsets them by the grid's own x
	/// before comparing them with button positions.
	/// </summary>
	private float m_visibleLeft;
	private float m_visibleRight;
	private const int c_poolSize = 16;
	private const float c_holdScrollStep = 10f;
	private const float c_edgeMargin = 50f;
	private const float c_tweenTimePerUnit = 0.0007f;

	public void Awake()
	{
		// The template button is registered as the first pooled entry and 15 more are added, for
		// the 16 of c_poolSize; the template is then hidden until the pool hands it out.
		m_scenePool = new T_6324229(m_scene.gameObject, m_scene.transform.parent, c_poolSize);
		m_scenePool.Add(m_scene.GetComponent<T_C714B4A0>());
		m_scenePool.AddObjects(15);
		m_scene.gameObject.SetActive(false);

		m_leftArrow.m_holdCallback = LeftPressed;
		m_rightArrow.m_holdCallback = RightPressed;
		m_leftArrow.m_clickedCallback = LeftClicked;
		m_rightArrow.m_clickedCallback = RightClicked;

		// Example: an ActiveWidth of 1920 and a parent at x 100 give m_visibleLeft -1060 and
		// m_visibleRight 860, so the span is still the full 1920, shifted by the parent offset.
		m_visibleLeft = - (T_7240AD8F.Singleton.ActiveWidth * 0.5f) - m_sceneGrid.transform.parent.localPosition.x;
		m_visibleRight = T_7240AD8F.Singleton.ActiveWidth - Mathf.Abs(m_visibleLeft);

		m_sceneSlider.EnableTween(false);
	}

	public void Setup(JALVEVIA.T_3502BF5D episode)
	{
		if (T_A6E913D1.Instance.IsAllowDebugOptions() && m_window.m_debugCollectorsMode)
		{
			m_collectableModeDescLabel.text = "DEBUG SCENE SELECT";
			m_collectableModeDescLabel.textKey = string.Empty;
		}
		else
		{
			m_collectableModeDescLabel.text = "Collectors Mode";
			m_collectableModeDescLabel.textKey = "SCENESELECTION_UI_COLLECTORS_MODE";
		}

		m_buttonMenu.m_resetOnEnable = true;

		// Clearing first keeps a previous episode's scenes out of the list the episode fills.
		m_sceneData.Clear();
		episode.GetChildrenOfTypeRecursively(m_sceneData);
		m_window.SetOptions(true, false, episode.episodeNumber < 4);

		SetupEpisode();
		base.gameObject.SetActive(true);

		m_sceneGrid.Reposition();
	}

	public void SetupEpisode()
	{
		// The pool, the button list and the menu are all emptied before rebuilding, so no button
		// from the previous episode stays registered.
		m_scenePool.ReleaseAllObjects();
		m_sceneButtons.Clear();
		m_buttonMenu.ClearButtons();

		for (int i = 0; i < m_sceneData.Count; i++)
		{
			T_C714B4A0 pooled = m_scenePool.GetObject(true);
			if (pooled != null)
			{
				CollectorSceneSelect component = pooled.GetComponent<CollectorSceneSelect>();
				component.Setup(m_sceneData[m_sceneButtons.Count]);
				component.gameObject.name = "Scene" + i.ToString("00");
				m_buttonMenu.AddButton(component, -1);
				m_sceneButtons.Add(component);
			}
		}

		// Example: a cellWidth of 300, 10 scenes and a key art width of 1800 give -(3000 - 1800 +
		// 50) = -1250.
		m_minGridX = -(m_sceneGrid.cellWidth * m_sceneData.Count - m_window.m_keyArtBG.width + c_edgeMargin);

		// Scrolling restarts at the left end, which is why only the right arrow is shown below.
		m_sceneGrid.transform.localPosition = Vector3.zero;
		m_sceneGrid.Reposition();

		m_leftArrow.gameObject.SetActive(false);
		m_rightArrow.gameObject.SetActive(true);
		m_buttonMenu.ResetMenu();
	}

	public void SetScene(JALVEVIA.T_3502BF5D episode, JALVEVIA.T_D81BBCF4 sceneData)
	{
		Setup(episode);
		for (int i = 0; i < m_sceneButtons.Count; i++)
		{
			if (m_sceneButtons[i].CurrentData == sceneData)
			{
				// The reset-on-enable flag is held false while the matching button is selected,
				// and it is set back to true after the loop whether or not any button matched.
				m_buttonMenu.m_resetOnEnable = false;
				// Selecting through the property highlights the button and plays the hover sound.
				m_buttonMenu.SelectedButton = m_sceneButtons[i];
				m_sceneSlider.m_playForward = false;
				m_sceneSlider.ResetTween(false);
				m_sceneSlider.m_playForward = true;
				UpdateArrows();
			}
		}
		m_buttonMenu.m_resetOnEnable = true;
	}

	/// <summary>
	/// Only a button bound to this exact data object gets the new key art.
	/// </summary>
	public void UpdateTexture(JALVEVIA.T_D81BBCF4 sceneData)
	{
		for (int i = 0; i < m_sceneButtons.Count; i++)
		{
			if (m_sceneButtons[i].CurrentData == sceneData)
			{
				m_sceneButtons[i].SetTexture(sceneData.keyArtTexture);
			}
		}
	}

	public void SceneHighlighted(CollectorSceneSelect scene, bool skipScroll)
	{
		m_highlightedScene = scene;
		m_sceneTitle.text = m_highlightedScene.CurrentData.nameKey;
		m_sceneTitle.textKey = m_highlightedScene.CurrentData.nameKey;
		m_sceneDescription.text = m_highlightedScene.CurrentData.descriptionKey;
		m_sceneDescription.textKey = m_highlightedScene.CurrentData.descriptionKey;

		if (!skipScroll)
		{
			// Left edge past the visible left. Example: grid at -600 and m_visibleLeft -100 put
			// the visible left at 500 in grid space; a scene at 450 with cellWidth 300 has its
			// edge at 300, so the target is from - (300 - 500 - 50) = from + 250, and the edge
			// then sits 50 inside.
			if (scene.transform.localPosition.x - m_sceneGrid.cellWidth * 0.5f < -m_sceneGrid.transform.localPosition.x + m_visibleLeft)
			{
				TweenPosition tween = (TweenPosition)(object)m_sceneSlider.m_tween;
				tween.SetStartToCurrentValue();
				Vector3 to = tween.to;
				to.x = tween.from.x - (scene.transform.localPosition.x - m_sceneGrid.cellWidth * 0.5f - (-m_sceneGrid.transform.localPosition.x + m_visibleLeft) - c_edgeMargin);
				tween.to = to;
				// Duration scales with distance at 0.0007 seconds per unit, so a 250 unit move
				// takes 0.175 seconds.
				tween.duration = Mathf.Abs(tween.to.x - tween.from.x) * c_tweenTimePerUnit;
				m_sceneSlider.ResetTween(true);
			}
			else if (scene.transform.localPosition.x + m_sceneGrid.cellWidth * 0.5f > -m_sceneGrid.transform.localPosition.x + m_visibleRight)
			{
				TweenPosition tween = (TweenPosition)(object)m_sceneSlider.m_tween;
				tween.SetStartToCurrentValue();
				Vector3 to2 = tween.to;
				// Mirror case for a right edge past the visible right: the grid moves left by the
				// overshoot plus the 50 margin.
				to2.x = tween.from.x + (-m_sceneGrid.transform.localPosition.x + m_visibleRight - (scene.transform.localPosition.x + m_sceneGrid.cellWidth * 0.5f) - c_edgeMargin);
				tween.to = to2;
				tween.duration = Mathf.Abs(tween.to.x - tween.from.x) * c_tweenTimePerUnit;
				m_sceneSlider.ResetTween(true);
			}
			else
			{
				// The scene is already fully visible: start and end are both pinned to the current
				// value, so the tween has no distance left to cover.
				TweenPosition tween = (TweenPosition)(object)m_sceneSlider.m_tween;
				tween.SetStartToCurrentValue();
				tween.SetEndToCurrentValue();
				m_sceneSlider.EnableTween(false);
			}
		}
	}

	public void LeftPressed(PanelInputHandler arrow)
	{
		// Each hold callback steps 10 units toward 0 and clamps there; once the grid is at 0, the
		// next call hides the left arrow.
		if (m_sceneGrid.transform.localPosition.x < 0f)
		{
			Vector3 pos = m_sceneGrid.transform.localPosition;
			pos.x = Mathf.Min(0f, pos.x + c_holdScrollStep);
			m_sceneGrid.transform.localPosition = pos;
			m_rightArrow.gameObject.SetActive(true);
		}
		else
		{
			m_leftArrow.gameObject.SetActive(false);
		}
	}

	public void LeftClicked(PanelInputHandler arrow)
	{
		// Clicks while the arrow reports itself held are ignored, leaving that scrolling to
		// LeftPressed.
		if (!arrow.IsHeld)
		{
			if (m_sceneGrid.transform.localPosition.x < 0f)
			{
				TweenPosition tween = (TweenPosition)(object)m_sceneSlider.m_tween;
				tween.SetStartToCurrentValue();
				Vector3 to = tween.to;
				// Moves one cell right, or snaps to 0 when less than a cell remains. Example: with
				// cellWidth 300, x -400 targets -100, while x -200 targets 0.
				if (m_sceneGrid.transform.localPosition.x + m_sceneGrid.cellWidth < 0f)
				{
					to.x = tween.from.x + m_sceneGrid.cellWidth;
				}
				else
				{
					to.x = 0f;
				}
				tween.to = to;
				tween.duration = Mathf.Abs(tween.to.x - tween.from.x) * c_tweenTimePerUnit;
				m_sceneSlider.ResetTween(true);
				m_rightArrow.gameObject.SetActive(true);
			}
			else
			{
				m_leftArrow.gameObject.SetActive(false);
			}
		}
	}

	public void RightPressed(PanelInputHandler arrow)
	{
		// Mirror of LeftPressed, stepping toward m_minGridX instead of 0.
		if (m_sceneGrid.transform.localPosition.x > m_minGridX)
		{
			Vector3 pos = m_sceneGrid.transform.localPosition;
			pos.x = Mathf.Max(pos.x - c_holdScrollStep, m_minGridX);
			m_sceneGrid.transform.localPosition = pos;
			m_leftArrow.gameObject.SetActive(true);
		}
		else
		{
			m_rightArrow.gameObject.SetActive(false);
		}
	}

	public void RightClicked(PanelInputHandler arrow)
	{
		if (!arrow.IsHeld)
		{
			if (m_sceneGrid.transform.localPosition.x > m_minGridX)
			{
				TweenPosition tween = (TweenPosition)(object)m_sceneSlider.m_tween;
				tween.SetStartToCurrentValue();
				Vector3 to = tween.to;
				// Mirror of LeftClicked: one cell left, or exactly m_minGridX when less than a
				// cell remains above the limit.
				if (m_sceneGrid.transform.localPosition.x - m_sceneGrid.cellWidth > m_minGridX)
				{
					to.x = tween.from.x - m_sceneGrid.cellWidth;
				}
				else
				{
					to.x = m_minGridX;
				}
				tween.to = to;
				tween.duration = Mathf.Abs(tween.to.x - tween.from.x) * c_tweenTimePerUnit;
				m_sceneSlider.ResetTween(true);
				m_leftArrow.gameObject.SetActive(true);
			}
			else
			{
				m_rightArrow.gameObject.SetActive(false);
			}
		}
	}

	public void UpdateArrows()
	{
		// Each arrow shows only while the grid can still move that way; SliderFinished reuses this
		// check.
		m_leftArrow.gameObject.SetActive(m_sceneGrid.transform.localPosition.x < 0f);
		m_rightArrow.gameObject.SetActive(m_sceneGrid.transform.localPosition.x > m_minGridX);
	}

	public void SliderFinished()
	{
		UpdateArrows();
	}

	public void UpdateAcceptingInput(bool accepting)
	{
		m_buttonMenu.UpdateAcceptingInput(accepting);
	}

	public void SetControlType()
	{
	}

	public bool Back()
	{
		// Same teardown as the start of SetupEpisode, plus clearing the scene data; the panel then
		// hides itself and always returns true.
		m_buttonMenu.ClearButtons();
		m_scenePool.ReleaseAllObjects();
		m_sceneButtons.Clear();
		m_sceneData.Clear();

		base.gameObject.SetActive(false);
		return true;
	}
}
