// Stands in for TextureScale (a third-party texture helper): resizes a texture in place by bilinear filtering.
using UnityEngine;

public class TextureScale
{
	public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
	{
		Color[] src = tex.GetPixels();
		int w = tex.width, h = tex.height;
		Color[] dst = new Color[newWidth * newHeight];
		float rx = newWidth > 1 ? (w - 1f) / (newWidth - 1f) : 0f, ry = newHeight > 1 ? (h - 1f) / (newHeight - 1f) : 0f;
		for (int y = 0; y < newHeight; y++)
		{
			float fy = y * ry;
			int y0 = (int)fy, y1 = Mathf.Min(y0 + 1, h - 1);
			float ty = fy - y0;
			for (int x = 0; x < newWidth; x++)
			{
				float fx = x * rx;
				int x0 = (int)fx, x1 = Mathf.Min(x0 + 1, w - 1);
				float tx = fx - x0;
				dst[y * newWidth + x] = lerp(lerp(src[y0 * w + x0], src[y0 * w + x1], tx), lerp(src[y1 * w + x0], src[y1 * w + x1], tx), ty);
			}
		}
		tex.Resize(newWidth, newHeight);
		tex.SetPixels(dst);
		tex.Apply();
	}

	static Color lerp(Color a, Color b, float t)
	{
		return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
	}
}
