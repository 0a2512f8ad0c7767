/*
 * Checks that TerrazzaController.CheckConditions pulls a value into the range vector's x..y bounds
 * and returns it, and adds the passed index to the list only when the value had to be clamped.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BuildTests : AppTest
{
    [Fact]
    public void CheckConditionsClampsIntoTheRangeAndRecordsOnlyAClamp()
    {
        var controller = new GameObject("TerrazzaController").AddComponent<TerrazzaController>();
        var range = new Vector3Int(2000, 7000, 0);
        var clamped = new List<int>();

        Assert.Equal(2000, controller.CheckConditions(1500, range, 3, clamped));
        Assert.Equal(7000, controller.CheckConditions(9000, range, 4, clamped));
        Assert.Equal(5000, controller.CheckConditions(5000, range, 5, clamped));
        Assert.Equal(new List<int> { 3, 4 }, clamped);
    }
}
