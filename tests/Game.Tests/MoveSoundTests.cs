using Xunit;

namespace Game.Tests
{
	public class MoveSoundTests : GameTestBase
	{
	}
}
