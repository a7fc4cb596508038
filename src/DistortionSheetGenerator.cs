using UnityEngine;
using System.IO;

public class DistortionSheetGenerator : MonoBehaviour
{
    public Texture2D normalMap;

	/// <summary>
	/// Runs every time the component is edited in the Inspector, and each run writes 14 PNGs.
	/// </summary>
	public void OnValidate()
    {
	    if (normalMap != null)
        {
            Generate();
        }
	}
    public void Generate()
    {
        // Each pass blends 20% further toward the flat normal (128,128,252), because the result is
        // kept in pixels for the next pass; normalMap itself is left as it is. The 14 images
        // therefore get steadily flatter.
        // Needs a readable texture; GetPixels32 throws otherwise.
        Color32[] pixels = normalMap.GetPixels32();
        for (int i = 1; i <= 14; i++)
        {
            Texture2D clonedMap = new Texture2D(normalMap.width, normalMap.height, TextureFormat.RGBA32, false);

            Color32 color = new Color32(128, 128, 252, 255);

            // Pixels run row by row, so a pixel's index is y * width + x, whatever the size.
            for (int x = 0; x < normalMap.width; x++)
            {
                for (int y = 0; y < normalMap.height; y++)
                {
                    pixels[y * normalMap.width + x] = Color.Lerp(pixels[y * normalMap.width + x], color, 0.2f);
                }
            }

            clonedMap.SetPixels32(pixels);
            clonedMap.Apply();

            byte[] bytes = clonedMap.EncodeToPNG();
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, i + ".png"), bytes);
            DestroyImmediate(clonedMap);
        }
    }
}
