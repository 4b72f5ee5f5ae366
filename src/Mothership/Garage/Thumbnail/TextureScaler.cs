/*
 * Box-filter resampling: reads the pixels of resized, averages them onto a grid the size of
 * texture, and overwrites texture with the result.
 */
using UnityEngine;

namespace Mothership.Garage.Thumbnail
{
	public class TextureScaler
	{
		public TextureScaler ()
		{}

		//a simple setpixel resampling
		public static void ResizeTexture(Texture2D texture, Texture2D resized)
		{
			Color[] destPix = resized.GetPixels(0);
			float incX = (float)(resized.width) / texture.width;
			float incY = (float)(resized.height) / texture.height;
			Vector2 newSize = new Vector2(resized.width, resized.height);
			int numPixels = texture.width * texture.height;
			Color[] newPixels = new Color[numPixels];

			Vector2 tempV2 = new Vector2();

			for( int it = 0; it < numPixels; ++it )
			{
				float mod = it % (float)texture.width;
				float floor = Mathf.Floor( it / (float)texture.width );
				// Maps each target pixel to its position in resized and takes a window incX wide
				// around it. Example: texture is 4 wide and resized is 8 wide, so incX is 2.
				// Target column 1 maps to 2, giving a window from floor(1)=1 to ceil(3)=3, which
				// covers source columns 1 and 2.
				tempV2.x = (mod) / (float)texture.width * resized.width;
				tempV2.y =  (floor) / (float)texture.height * resized.height;
				int minIndexX = (int)Mathf.Max( Mathf.Floor( tempV2.x - incX*0.5f ) , 0);
				int maxIndexX = (int)Mathf.Min( Mathf.Ceil( tempV2.x + incX*0.5f ) , newSize.x);
				int minIndexY = (int)Mathf.Max( Mathf.Floor( tempV2.y - incY*0.5f ) , 0);
				int maxIndexY = (int)Mathf.Min( Mathf.Ceil( tempV2.y + incY*0.5f ) , newSize.y);
				
				// Color Averaging
				Color avg = new Color();
				float counter = 0;
				for( int y = minIndexY; y < maxIndexY; ++y)
				{
					for( int x = minIndexX; x < maxIndexX; ++x )
					{
						// Pixels are stored in rows, so the index is the row times the width of
						// resized, plus the column.
						int idx = (int)(y* newSize.x + x);
						avg += destPix[idx];
						counter++;
					}
				}
					
				newPixels[it] = avg / counter;
			}
			
			texture.SetPixels( newPixels );
			// Apply is needed to send the new pixels to the GPU; without it the changes do not
			// show when the texture is rendered.
			texture.Apply();
		}

	}
}
