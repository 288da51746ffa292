using UniDraw;

namespace Game.Tests
{
	public class DrawTests : GameTestBase
	{
		[Fact]
		public void J43_UniDrawPaintsBrushWhereRayMeetsSprite()
		{
			var go = new GameObject("Canvas");
			go.AddComponent<SpriteRenderer>();
			var draw = go.AddComponent<UniDrawComponent>();
			draw.resolution = new UniDrawComponent.Resolution(64, 64, 10f, TextureFormat.ARGB32, false, true, new Color(0f, 0f, 0f, 0f));
			draw.cursor.width = 4;
			draw.cursor.height = 4;
			draw.drawColor = Color.red;
			EngineHost.Frame();

			var texture = go.GetComponent<SpriteRenderer>().sprite.texture;
			Assert.Equal(64, texture.width);

			// The sprite is centred: local (1, -2) at 10 pixels a unit is pixel (42, 12).
			Assert.True(draw.OnClick(new Ray(new Vector3(1f, -2f, -5f), Vector3.forward)));
			Assert.Equal(Color.red, texture.GetPixel(42, 12));
			Assert.Equal(1f, texture.GetPixel(41, 11).a);
			Assert.Equal(0f, texture.GetPixel(42, 20).a);

			Assert.True(draw.OnClick(new Ray(new Vector3(-3f, 0f, -5f), Vector3.forward)));
			Assert.Equal(Color.red, texture.GetPixel(2, 32));
			Assert.Equal(Color.red, texture.GetPixel(42, 12));

			// An odd brush at the top right corner (pixel (63, 63)) is clipped at the texture's edge.
			draw.cursor.width = 5;
			draw.cursor.height = 5;
			Assert.True(draw.OnClick(new Ray(new Vector3(3.15f, 3.15f, -5f), Vector3.forward)));
			Assert.Equal(Color.red, texture.GetPixel(63, 63));
			Assert.Equal(Color.red, texture.GetPixel(61, 61));
			Assert.Equal(0f, texture.GetPixel(60, 63).a);

			// A ray outside the sprite paints nothing.
			Assert.False(draw.OnClick(new Ray(new Vector3(10f, 0f, -5f), Vector3.forward)));
		}
	}
}
