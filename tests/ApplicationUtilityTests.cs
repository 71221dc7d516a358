/*
 * Checks ApplicationUtility.IsAlreadyRunning by calling it twice under one id in a single process:
 * the first call reports false and the second true, a different id stays false, a null id throws
 * ArgumentNullException, and BringOtherInstanceToFront is then tried.
 */
using System;
using System.Windows.Forms;
using Xunit;

public class ApplicationUtilityTests
{
	[Fact]
	public void SecondCallUnderTheEntryAssemblyNameFindsTheFirst()
	{
		Assert.False(ApplicationUtility.IsAlreadyRunning());
		Assert.True(ApplicationUtility.IsAlreadyRunning(false));
	}

	[Fact]
	public void SecondCallUnderTheSameIdFindsTheFirstAndOtherIdsStayApart()
	{
		// A new GUID for each test keeps its id apart from every other claim made in this run.
		string id = Guid.NewGuid().ToString();
		Assert.False(ApplicationUtility.IsAlreadyRunning(id));
		Assert.True(ApplicationUtility.IsAlreadyRunning(id));
		Assert.False(ApplicationUtility.IsAlreadyRunning(id + "-other"));
	}

	[Fact]
	public void NullIdThrows()
	{
		Assert.Throws<ArgumentNullException>(() => ApplicationUtility.IsAlreadyRunning(null));
		Assert.Throws<ArgumentNullException>(() => ApplicationUtility.IsAlreadyRunning(null, true));
	}

	[Fact]
	public void ForegroundFlagSearchesForTheOtherCopy()
	{
		string id = Guid.NewGuid().ToString();
		Assert.False(ApplicationUtility.IsAlreadyRunning(id, true));
		Assert.True(ApplicationUtility.IsAlreadyRunning(id, true));
		// On Linux the main module is the runtime host, so the search ends in "not found".
		Assert.False(ApplicationUtility.BringOtherInstanceToFront());
	}
}
