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
        // written back into normalMap. The 14 images therefore get steadily flatter.
        for (int i = 1; i <= 14; i++)
        {
            Texture2D clonedMap = new Texture2D(normalMap.width, normalMap.height, TextureFormat.RGBA32, false);

            Color32 color = new Color32(128, 128, 252, 255);

            Color32[] pixels = normalMap.GetPixels32();

            // The indexing assumes a 512×512 texture; any other size indexes the wrong pixels or
            // runs out of range.
            for (int x = 0; x < 512; x++)
            {
                for (int y = 0; y < 512; y++)
                {
                    pixels[x * 512 + y] = Color.Lerp(pixels[x * 512 + y], color, 0.2f);
                }
            }

            clonedMap.SetPixels32(pixels);
            clonedMap.Apply();

            byte[] bytes = clonedMap.EncodeToPNG();
            File.WriteAllBytes("C:\\Users\\Sample User\\Desktop\\New folder\\" + i + ".png", bytes);

            // Needs a readable texture; GetPixels32 and SetPixels32 throw otherwise.
            normalMap.SetPixels32(pixels);
            normalMap.Apply();
        }
    }
}
