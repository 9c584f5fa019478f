/*
 * Shows a non-negative int as a row of GUITexture digits, one digit image per slot.
 * fillTextureIndexArray splits the value into digit indices, stored least significant first.
 * updateTexure then maps those indices onto the slots, left- or right-aligned and scaled by the
 * screen GUI ratio, and deactivates unused slots. setValue is the way to change the value at
 * runtime, since it reruns both steps.
 */
using UnityEngine;

public class TextureNum : MonoBehaviour {
	/// <summary>
	/// Also serves as the digit-count limit; an int never has more than 10 digits, so the index
	/// array always fits.
	/// </summary>
	static int MAX_DIGIT = 10;
    
    /// <summary>
    /// Indexed by digit value, so it needs ten entries, for 0 through 9.
    /// </summary>
    public Texture2D[] numTexture;
    public GUITexture[] digitTexture;
    public enum Alignment{ALIGN_LEFT, ALIGN_RIGHT};
    
    public Alignment align;
    public int value;
	public Rect defaultPixelInset;
	public float zBuffer;

    
    private int[] displayTextureIndex;
    private int digitCount;
    
    private void Awake()
    {
        displayTextureIndex = new int[MAX_DIGIT];
        fillTextureIndexArray();
    }
    
    public void setValue(int value)
    {
        this.value = value;    
	    fillTextureIndexArray();

    }
    public int getValue()
    {
        return value;

    }
    private void fillTextureIndexArray()
    {
        
        //clear texture array
        for(int i = 0; i < MAX_DIGIT; i++)
            displayTextureIndex[i] = -1;

        int digit = 1;

        int value = this.value;
        //get the number of digit of display value
        while(value >= MAX_DIGIT)
        {
            value = value / 10;
            digit++;
        }
        digitCount = digit;


        int arrayIndex = 0;
        value = this.value;
        //fill lay in order
        for(int i = digit; i >0; i--)
        {
        	// Stores the digits units first, so 345 becomes [5, 4, 3, -1, ...].
        	displayTextureIndex[arrayIndex] = value   % 10;
        	value /= 10;
            arrayIndex++;
        }

        updateTexure();
    }
    
    private void updateTexure()
    {

		float scale = AdjustScreen.GetGUIRatio();
		
		
    	if(align == Alignment.ALIGN_LEFT)
    	{
    		for(int i = 0; i < digitTexture.Length; i++)
            {
            	if(i < digitCount && digitTexture[i] != null)
            	{
				  	digitTexture[i].gameObject.active = true;
					digitTexture[i].transform.position = new Vector3(digitTexture[i].transform.position.x, digitTexture[i].transform.position.y, zBuffer);
					// The y term simplifies to defaultPixelInset.y × scale, and x moves one digit
					// width per slot.
					digitTexture[i].pixelInset = new Rect((defaultPixelInset.x + defaultPixelInset.width * i) * scale,
					                                      (defaultPixelInset.y + defaultPixelInset.height) * scale - defaultPixelInset.height * scale,
					                                      defaultPixelInset.width * scale,
					                                      defaultPixelInset.height * scale);

					// Reads the index array backwards, so slot 0 gets the most significant digit:
					// for 345, slots 0, 1 and 2 show 3, 4 and 5.
					digitTexture[i].texture = numTexture[displayTextureIndex[digitCount - i - 1]];
            	}
            	else if(digitTexture[i] != null)
            	{
				   		digitTexture[i].gameObject.active = false;	
            	}
            }
    	}
    	else if(align == Alignment.ALIGN_RIGHT)
    	{
   			for(int i = 0; i < digitTexture.Length; i++)
            {
            	// Fills slots from the last one backwards, so the units digit lands in the final
            	// slot and the number ends at the right edge.
            	int index = digitTexture.Length - i - 1;
            	if(i < digitCount && digitTexture[index] != null)
            	{
					digitTexture[index].gameObject.active = true;
					digitTexture[index].transform.position = new Vector3(digitTexture[index].transform.position.x, digitTexture[index].transform.position.y, zBuffer);
					digitTexture[index].pixelInset = new Rect((defaultPixelInset.x + defaultPixelInset.width * index) * scale,
					                                          (defaultPixelInset.y + defaultPixelInset.height) * scale - defaultPixelInset.height * scale,
					                                      		defaultPixelInset.width * scale,
					                                      		defaultPixelInset.height * scale);

					digitTexture[index].texture = numTexture[displayTextureIndex[i]];
            	}
            	else if(digitTexture[index] != null)
            	{
					digitTexture[index].gameObject.active = false;	
            	}
            }
    	}
    }
}
