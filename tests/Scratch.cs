using Xunit;
[Collection("engine")]
public class Scratch
{
    [Theory]
    [InlineData(1)][InlineData(2)][InlineData(3)][InlineData(4)][InlineData(5)][InlineData(6)][InlineData(7)][InlineData(8)]
    public void Rep(int n)
    {
        new Jobs().J07_BossesFightWithAllAttacksAndOpenShelters();
    }
}
