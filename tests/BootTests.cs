using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void BootMakesTheSharedObjectsOnceAndPlacesTheHud()
    {
        GameManager gm = Game.Start("BeachOverview", m => m.goBackScene = "previous");
        GameObject inventoryButton = GameObject.Find("InventoryButton");
        Game.Load("BeachSea", m => m.goBackScene = "previous");

        foreach (string name in new[] { "EventManager", "AudioManager", "MessageManager", "InventoryManager", "InventoryButton", "Map", "MapButton", "GoBackButton", "MenuButton", "ScreenFader" })
            Assert.NotNull(GameObject.Find(name));
        Assert.Same(inventoryButton, GameObject.Find("InventoryButton"));
        Assert.Equal(new Vector3(-1024 + 280, -768 + 140, 1), inventoryButton.transform.position);
        Assert.Equal(new Vector3(1024 - 120, 768 - 120, 1), GameObject.Find("MenuButton").transform.position);
        Assert.True(inventoryButton.GetComponent<Renderer>().enabled);
        Assert.False(GameObject.Find("MapButton").GetComponent<Renderer>().enabled);
        Assert.Equal("BeachOverview", GameObject.Find("GoBackButton").GetComponent<GoBackButton>().goBackScene);
        Assert.True(GameObject.Find("GoBackButton").GetComponent<Collider2D>().enabled);
    }
}
