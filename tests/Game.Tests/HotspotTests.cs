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
}
