using UnityEngine;
using Xunit;

public class HotspotTests : EngineTest
{
	private T_4679B25C m_manager;
	private UnityStandardAssets.ImageEffects.T_FA85E78 m_effect;

	public HotspotTests()
	{
		var camera = new GameObject("camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		m_effect = camera.AddComponent<UnityStandardAssets.ImageEffects.T_FA85E78>();
		m_manager = camera.AddComponent<T_4679B25C>();
	}

	private static Renderer Mesh(GameObject go, params Material[] materials)
	{
		var renderer = go.AddComponent<MeshRenderer>();
		renderer.materials = materials;
		return renderer;
	}

	private static Material NewMaterial()
	{
		return new Material(Shader.Find("Test"));
	}

	// HOT-6: selecting an object marks its renderers and its children's for the highlight pass and
	// turns the outline-and-hatch effect on with the object's mode and hatch scale; deselecting all
	// clears the marks and turns the effect off.
	[Fact]
	public void SelectedObjectIsHighlightedUntilDeselected()
	{
		var door = new GameObject("door");
		var doorRenderer = Mesh(door, NewMaterial());
		var handle = new GameObject("handle");
		handle.transform.SetParent(door.transform);
		var handleRenderer = Mesh(handle, NewMaterial());
		var highlight = Place<T_EE22C7E6>(door, h => h.m_hatchScale = new Vector2(2, 3));
		Frames(1);
		Assert.False(m_effect.enabled);

		highlight.UISelect(true);
		Frames(1);
		Assert.Equal(2f, doorRenderer.materials[0].GetFloat("_HighlightMask"));
		Assert.Equal(2f, handleRenderer.materials[0].GetFloat("_HighlightMask"));
		Assert.True(m_effect.enabled);
		Assert.Equal((int)T_4679B25C.HighlightMode.kOutlineHatch, m_effect.ActivePass);
		Assert.Equal(new Vector2(2, 3), m_effect.m_hatchScale);

		m_manager.DeselectAll();
		Assert.Equal(0f, doorRenderer.materials[0].GetFloat("_HighlightMask"));
		Assert.Equal(0f, handleRenderer.materials[0].GetFloat("_HighlightMask"));
		Assert.False(m_effect.enabled);
		Assert.False(highlight.m_isSelected);
	}

	// A transparent submesh (_Mode above 1) switches the effect to its transparent pass, and a mesh
	// index out of range marks submesh 0 only.
	[Fact]
	public void TransparentAndIndexedSubmeshesPickTheirPass()
	{
		var glass = new GameObject("glass");
		var opaque = NewMaterial();
		var clear = NewMaterial();
		clear.SetFloat("_Mode", 3f);
		var renderer = Mesh(glass, clear, opaque);
		var highlight = Place<T_EE22C7E6>(glass, h => { h.meshIndex = 5; h.m_highlightMode = T_4679B25C.HighlightMode.kOutline; });
		Frames(1);
		highlight.UISelect(true);
		Frames(1);

		Assert.Equal(2f, renderer.materials[0].GetFloat("_HighlightMask"));
		Assert.Equal(0f, renderer.materials[1].GetFloat("_HighlightMask"));
		Assert.Equal(5, m_effect.ActivePass);
	}

	// Characters take the character jitter, other objects the object jitter; deselecting through
	// the object (its flag off) leaves the manager with nothing selected.
	[Fact]
	public void CharactersUseTheirOwnJitterAndDeselectOnTheirFlag()
	{
		var body = new GameObject("body");
		var mesh = new GameObject("mesh");
		mesh.transform.SetParent(body.transform);
		var meshRenderer = Mesh(mesh, NewMaterial());
		var character = Place<T_58F8A8D8>(mesh);
		var prop = Place<T_EE22C7E6>(new GameObject("prop"));
		Mesh(prop.gameObject, NewMaterial());
		Frames(1);

		character.UISelect(true);
		Frames(1);
		Assert.Equal(m_manager.m_characterJitter, m_effect.m_outlineJitter);
		Assert.Equal(2f, meshRenderer.materials[0].GetFloat("_HighlightMask"));

		character.UISelect(false);
		Frames(1);
		Assert.Equal(0f, meshRenderer.materials[0].GetFloat("_HighlightMask"));
		Assert.False(m_effect.enabled);

		prop.UISelect(true);
		Frames(1);
		Assert.Equal(m_manager.m_objectJitter, m_effect.m_outlineJitter);
	}

	private static void BootGameMaster()
	{
		// The UI bundle manager lives for the process: a new boot starts without its bundles.
		if (T_1A8A2194.Instance != null)
		{
			T_1A8A2194.Instance.UnloadAll();
		}
		Place<T_A6E913D1>(new GameObject("GameMaster"), g => g.m_buildTarget = T_A6E913D1.eBuildTarget.kStandaloneGame);
		Frames(2);
	}

	private static _15C6DD6D9.T_6160F3EF Verb(string name, int position)
	{
		return new _15C6DD6D9.T_6160F3EF { nodeName = name, verbPosition = position, localizationKey = "VERB_" + name.ToUpperInvariant() };
	}

	private static T_244D769F HotspotObject(params _169E4A3E.T_C03E2C0[] children)
	{
		var hotspot = new T_244D769F { nodeName = "old_barn door" };
		foreach (var child in children)
		{
			hotspot.m_children.Add(child);
			child.parent = hotspot;
		}
		return hotspot;
	}

	// HOT-1 and HOT-2: attaching a scene hotspot to its story object offers the verbs that are
	// available now (depth first, only into conditionals that hold), each in its own slot, and
	// turns the trigger collider on.
	[Fact]
	public void HotspotOffersTheVerbsAvailableNow()
	{
		BootGameMaster();
		var a = Verb("look", 0);
		var b = Verb("take", 1);
		var c = Verb("open", 0);
		var condition = new _15C6DD6D9.T_9C3E8EFE { active = true };
		condition.m_children.Add(b);
		b.parent = condition;
		var hotspotObj = HotspotObject(a, condition, c);
		var go = new GameObject("door");
		var collider = go.AddComponent<BoxCollider>();
		var hotspot = Place<ST_Hotspot>(go);
		Frames(1);
		Assert.False(collider.enabled);

		hotspot.AttachToHotspotObject(hotspotObj);
		Assert.Equal(new[] { "Look", "Open" }, hotspot.m_activeVerbs.ConvertAll(v => v.nodeName));
		Assert.Equal(new[] { 0, 1 }, hotspot.m_activeVerbs.ConvertAll(v => v.verbPosition));
		Assert.True(collider.enabled);
	}

	// More than four verbs cannot be placed: the hotspot offers none and says why.
	[Fact]
	public void HotspotRefusesMoreVerbsThanSlots()
	{
		BootGameMaster();
		var hotspot = Place<ST_Hotspot>(new GameObject("crowded"));
		Frames(1);
		hotspot.AttachToHotspotObject(HotspotObject(Verb("a", 0), Verb("b", 1), Verb("c", 2), Verb("d", 3), Verb("e", 0)));
		Assert.Empty(hotspot.m_activeVerbs);
		Assert.Contains(PlayerLoop.Log, l => l.Contains("Too many active verbs have been assigned to hotspot: old_barn door"));
	}

	// HOT-7: the leave prompt is refused when more than one verb is active, with the reason logged.
	[Fact]
	public void InteractToLeaveNeedsExactlyOneVerb()
	{
		BootGameMaster();
		var go = new GameObject("exit");
		var hotspot = Place<ST_Hotspot>(go);
		Place<T_72121E22>(go);
		Frames(1);
		hotspot.AttachToHotspotObject(HotspotObject(Verb("leave", 0), Verb("look", 1)));
		PlayerLoop.SendMessage(go, "OnTriggerEnter", new object[] { null });
		Assert.Contains(PlayerLoop.Log, l => l.Contains("InteractToLeave: Trigger entered, but more than one verb is active"));
	}
}
