/*
 * Boots the game from nothing and checks that it lands in the garden scene, with its coin and
 * diamond labels showing the current player's counts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests : TestScene
{
	[Fact]
	public void BootReachesTheGardenWithCoinsAndDiamondsFromPlayerData()
	{
		Boot();
		Assert.Equal("State_Simulation", SceneManager.GetActiveScene().name);
		SimulationInstanceBehaviour garden = SimulationInstanceBehaviour.Instance;
		Assert.NotNull(garden);
		// The labels are read only after a three-second wait, which gives the garden time to fill
		// them.
		EngineHost.Wait(3f);
		Assert.Equal(PlayerData.Current.coin.ToString(), garden.txtCoin.text);
		Assert.Equal(PlayerData.Current.diamond.ToString(), garden.txtDiamond.text);
	}
}
