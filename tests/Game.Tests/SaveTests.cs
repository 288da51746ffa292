using LorsaDex;
using Xunit;

namespace Game.Tests
{
	public class SaveTests : GameTestBase
	{
		[Fact]
		public void J04_GameSaveKeepsProgressAndCompletion()
		{
			GameSave.SetCurrentStoryAndChapterIndex(2, 3);
			Assert.Equal(2, GameSave.StoryIndex);
			Assert.Equal(3, GameSave.ChapterIndex);
			Assert.Equal(2, GameSave.MaxStoryIndex);
			Assert.Equal(3, GameSave.MaxChapterIndex);

			// Going back keeps the maximum; a new story resets the maximum chapter.
			GameSave.SetCurrentStoryAndChapterIndex(2, 1);
			Assert.Equal(3, GameSave.MaxChapterIndex);
			GameSave.SetCurrentStoryAndChapterIndex(3, 0);
			Assert.Equal(3, GameSave.MaxStoryIndex);
			Assert.Equal(0, GameSave.MaxChapterIndex);

			GameSave.SetCompleted(2, 3);
			Assert.True(GameSave.IsCompleted(2, 3));
			Assert.False(GameSave.IsCompleted(2, 4));

			GameSave.SetMaxStoryAndChapterIndex(4, 5);
			Assert.Equal(4, GameSave.MaxStoryIndex);
			Assert.Equal(5, GameSave.MaxChapterIndex);

			GameSave.CompletedGame();
			Assert.Equal(7, GameSave.MaxStoryIndex);
			Assert.Equal(0, GameSave.MaxChapterIndex);

			GameSave.Clear();
			Assert.Equal(0, GameSave.StoryIndex);
			Assert.False(GameSave.IsCompleted(2, 3));
		}
	}
}
