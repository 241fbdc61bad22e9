using System.Collections.Generic;
using Core.StoryData;
using _169E4A3E;
using Xunit;

public class SaveStateTests : EngineTest
{
	// The registry is static, so every test names its objects with ids of its own.
	private readonly string m_id = System.Guid.NewGuid().ToString("N");

	// Story data as the exporter writes it: the item's owner is named by id before the character
	// itself is read.
	private string StoryJson(int initialX = 2)
	{
		return "{\"variables\":[{\"nodeName\":\"x\",\"uniqueId\":\"var-x" + m_id + "\",\"initialValue\":" + initialX + "}]," +
			"\"items\":[{\"nodeName\":\"key\",\"uniqueId\":\"item-key" + m_id + "\",\"initalOwnedBy\":\"char-max" + m_id + "\"}]," +
			"\"characters\":[{\"nodeName\":\"Max\",\"uniqueId\":\"char-max" + m_id + "\"},{\"nodeName\":\"Chloe\",\"uniqueId\":\"char-chloe" + m_id + "\"}]}";
	}

	[Fact]
	public void StoryDataPointersAreFixedUpOnceTheirObjectsAreRegistered()
	{
		ExportedStoryGraph graph = T_637DB83B.DeserializeJsonObject<ExportedStoryGraph>(StoryJson());
		Assert.Null(graph.items[0].initalOwnedBy);
		graph.PostLoad(null);
		T_FC8F80C9.FixupPointers();
		Assert.Same(graph.characters[0], graph.items[0].initalOwnedBy);
		Assert.Same(graph.characters[0], graph.characterDictionary["max"]);
		Assert.Same(graph.variables[0], T_FC8F80C9.GetRegisteredObject("var-x" + m_id));
	}

	[Fact]
	public void WrittenDataHoldsPropertiesOnlyWithPointersAsIdsAndReadsBackByItsTypeName()
	{
		ExportedStoryGraph graph = T_637DB83B.DeserializeJsonObject<ExportedStoryGraph>(StoryJson());
		graph.PostLoad(null);
		T_FC8F80C9.FixupPointers();
		string json = T_637DB83B.SerializeObject(graph, T_30B8C6F6.eSerializeFormat.kStreamlined);
		Assert.Contains("\"$type\":\"Core.StoryData.ExportedStoryGraph\"", json);
		Assert.Contains("\"initalOwnedBy\":\"char-max" + m_id + "\"", json);
		Assert.DoesNotContain("characterDictionary", json);
		ExportedStoryGraph copy = T_637DB83B.DeserializeJsonObject(json) as ExportedStoryGraph;
		Assert.Equal(2, copy.variables[0].initialValue);
		// A pointer is resolved when it is read, to the object registered under the id by then.
		Assert.Same(graph.characters[0], copy.items[0].initalOwnedBy);
	}
}
