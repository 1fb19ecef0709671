using UnityEngine;

/// <summary>
/// Scrolls one material through the cells of a sprite sheet, starting from a cell offset given by
/// colNumber and rowNumber.
/// </summary>
public class AnimatedTextureExtendedUV : MonoBehaviour {

    public int rowNumber;
    public int colNumber;
    public int colCount = 4;
    public int rowCount = 4;
	public int totalCells = 4;
    public int fps = 10;
    private Vector2 offset;

    // Update is called once per frame
    void Update()
    {
        SetSpriteAnimation(colCount, rowCount, rowNumber, colNumber, totalCells, fps);
    }

    void SetSpriteAnimation(int colCount, int rowCount, int rowNumber, int colNumber, int totalCells, int fps)
    {        
        // Calculate index
        int index = (int)(Time.time * fps);
        // Repeat when exhausting all cells
        index = index % totalCells;

        // Size of every cell
        float sizeX = 1.0f / colCount;
        float sizeY = 1.0f / rowCount;
        Vector2 size = new Vector2(sizeX, sizeY);

        // split into horizontal and vertical index
        int uIndex = index % colCount;
        int vIndex = index / colCount;
		
		// build offset
		// v coordinate is the bottom of the image in opengl so we need to invert.
		float offsetX = (uIndex + colNumber) * size.x;
		// The first row sits at the top of the texture. For example, with 4 rows and
		// vIndex+rowNumber = 1, the offset is 0.75 - 0.25 = 0.5.
		float offsetY = (1.0f - size.y) - (vIndex + rowNumber) * size.y;
        Vector2 offset = new Vector2(offsetX, offsetY);

        // Reading renderer.material gives this object its own copy of the material.
        renderer.material.SetTextureOffset ("_MainTex", offset);
        renderer.material.SetTextureScale  ("_MainTex", size);
    }
}
