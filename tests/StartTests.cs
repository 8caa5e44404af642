using Xunit;

public class StartTests
{
    [Fact]
    public void MainMenuLoads()
    {
        using (GameRun run = new GameRun())
        {
            Assert.Contains("scene main", run.Show());
        }
    }
}
