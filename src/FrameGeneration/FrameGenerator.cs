namespace FrameGeneration
{
    using System.Collections.Generic;
    using System.Drawing;

    public  class FrameGenerator {
        /// <summary>
        /// Clones the source once per frame, reads every mask pixel and disposes the clone; it never
        /// adds a frame, so the list always comes back empty.
        /// </summary>
        public  List<Bitmap> GenerateFrames(int count , Bitmap source,Bitmap mask) {
            var frames = new List<Bitmap>() ; 
            for(int frameIndex=0;frameIndex<count;frameIndex++){
            	Bitmap frame=(Bitmap)source.Clone();
            	for(int x=0;x<mask.Width;x++){
            		for(int y=0;y<mask.Height;y++){
            			Color pixel=mask.GetPixel(x, y);
            		}
            	}
            	frame.Dispose();
            }
            return frames;
        }
    }
}
