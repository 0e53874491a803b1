using UnityEngine;
using Xunit;

public class RulesTests
{
	[Fact]
	public void LevelSetsPhaseByHalfOpenRangesAndKeepsItOutside()
	{
		PlayerPrefs.DeleteAll();
		Assert.Equal(1, GLOBAL.ILevel);
		int[] levels = { 1, 5, 6, 10, 11, 16, 21, 25 };
		int[] phases = { 1, 1, 2, 2, 3, 4, 5, 5 };
		for (int i = 0; i < levels.Length; i++)
		{
			GLOBAL.ILevel = levels[i];
			Assert.Equal(phases[i], GLOBAL.IPhase);
		}
		GLOBAL.ILevel = 26;
		Assert.Equal(5, GLOBAL.IPhase);
		Assert.Equal(26, GLOBAL.ILevel);
	}

	[Fact]
	public void ChainSetAllAndResetWriteThePassedChain()
	{
		Chain caller = new Chain();
		Chain target = new Chain();
		caller.SetAll(target, 12, 3, 2, 1, 4);
		Assert.Equal(new[] { 12, 3, 2, 1, 4 }, new[] { target.Index, target.Length, target.Column, target.iPowerUpCount, target.GemNumber });
		Assert.Equal(0, caller.Length);
		caller.Reset(target);
		Assert.Equal(new[] { 0, 0, -1, 0, -1 }, new[] { target.Index, target.Length, target.Column, target.iPowerUpCount, target.GemNumber });
	}
}
