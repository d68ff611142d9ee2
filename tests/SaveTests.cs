using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

public class SaveTests {

	[Fact]
	public void ANewPlayerIsSavedAndReadBackWithItsSignatureVerified() {
		GameHarness.Start();
		var player = GameHarness.Player;
		Assert.Equal(new[] { 25, 550, 5, 8 }, new[] { "flour", "meowbux", "food", "captureBread" }.Select(player.Resources.Resource));
		Assert.Equal("Ginger", player.Team.Kittens.Single().Name);
		Assert.Equal(2, player.Bakery.Ovens.Count(oven => oven.Unlocked));
		player.Resources.AddValue(-50, "meowbux");
		BFSingleton<BKGameLoader>.Instance.SaveGame();
		Assert.True(File.Exists(Path.Combine(GameHarness.DataPath, "Player.txt")));

		GameHarness.Restart();
		player = GameHarness.Player;
		Assert.Equal(500, player.Resources.Resource("meowbux"));
		Assert.Equal(new uint[] { 1 }, player.Team.Kittens.Select(kitten => kitten.Definition.Code));
		Assert.Equal(4u, player.KittensArray.Single().Level);
		Assert.Equal(2, player.Bakery.Ovens.Count(oven => oven.Unlocked));
		Assert.Single(player.Bakery.BreadsArray);
		Assert.True(BFSingleton<BKGameLoader>.Instance.LoadPlayerDictionary());
	}

	[Fact]
	public void JsonTextReadsBackToTheSameText() {
		var json = new JSON();
		json["ticks"] = 639331957728371660L;
		json["name"] = "Gin \"ger\"\n\\";
		json["none"] = null;
		json["flags"] = new[] { true, false }.Select(flag => { var item = new JSON(); item["on"] = flag; return item; }).ToList();
		json["codes"] = new[] { 3, 1, 2 };
		var text = json.serialized;

		var read = new JSON(text);
		Assert.Equal(text, read.serialized);
		Assert.Equal(639331957728371660L, read.ToLong("ticks"));
		Assert.Equal(new[] { 3, 1, 2 }, read.ToArray<int>("codes"));
		Assert.False(read.ToArray<JSON>("flags")[1].ToBoolean("on"));
	}

	[Fact]
	public void MissingKeysReadAsEmpty() {
		var json = new JSON("{\"a\":1}");
		Assert.Null(json["missing"]);
		Assert.Equal(0, json.ToInt("missing"));
		Assert.Empty(json.ToArray<int>("missing"));
		Assert.Empty(json.ToJSON("missing").fields.Keys);
		Assert.Empty(new JSON("{broken").fields);
	}

	[Fact]
	public void DefinitionsAreFoundByClassAndCode() {
		BFSingleton<BFGameObjectDefinitions>.Instance.LoadFromFile("DefinitionsJson");
		Assert.Null(BFGameObjectDef.DefinitionWithCode<BKKittenDef>(9999));
		var region = BFGameObjectDef.DefinitionWithCode<BKRegionDef>(1);
		Assert.Same(region, BFGameObjectDef.DefinitionWithCode<BKLocationDef>(1).Region);
		Assert.Equal(new uint[] { 1, 2, 3 }, region.Locations.Select(location => location.Code));
	}
}
