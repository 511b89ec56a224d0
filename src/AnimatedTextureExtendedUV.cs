using UnityEngine;

/// <summary>
/// Steps through a sprite sheet by moving the texture offset and scale every frame.
/// </summary>
public class AnimatedTextureExtendedUV : MonoBehaviour
{
    public int colCount = 3;
    public int rowCount = 1;
    public int rowNumber;
    public int colNumber;
    public int totalCells = 4;
    public int fps = 10;
    private Vector2 offset;

    public void Update()
    {
        SetSpriteAnimation(colCount, rowCount, rowNumber, colNumber, totalCells, fps);
    }

    void SetSpriteAnimation(int colCount, int rowCount, int rowNumber, int colNumber, int totalCells, int fps)
    {
        // Calculate index
        float index = Time.time * fps;
        // repeat when exhausting all cells
        index = index % totalCells;

        // Size of every cell
        float sizeX = 1.0f / colCount;
        float sizeY = 1.0f / rowCount;
        Vector2 size = new Vector2(sizeX, sizeY);

        // split into horizontal and vertical index
        var uIndex = (int)index % colCount;
        // Example: fps 10 at time 0.35 gives cell 3; with 3 columns that is column 0, row 1.
        var vIndex = (int)index / colCount;

        // build offset
        // v coordinate is the bottom of the image in opengl so we need to invert.
        offset = new Vector2((uIndex + colNumber) * size.x, 1.0f - size.y - (vIndex + rowNumber) * size.y);

        // renderer.material gives this renderer its own material copy, so objects sharing the
        // sheet don't move with it.
        renderer.material.SetTextureOffset("_MainTex", offset);
        renderer.material.SetTextureScale("_MainTex", size);
    }
}
