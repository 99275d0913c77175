using pumpkin.display;
using pumpkin.events;
using UnityEngine;

// This Scale9 MovieClip requires a <DefineBitsLossless2 /> tag.  SWFS that use DefineBits/DefineJPEGA+scale9grid+unequal width/height scaling will tear + look bad
// Because we want to keep control of the scale9 in code, its best if the source SWF only has the artwork - no other components (ie no dynamic text or HUD with other artwork)
// Use the local scale9 grid to adjust it. Localt Scale 9 grids dont stop auto resizing the textfields.
// scaleX/scaleY are ignored, set size or width/height
public class Scale9MovieClip : MovieClip
{
    private Sprite topLeftSprite;
    private Sprite topMiddleSprite;
    private Sprite topRightSprite;
    private Sprite middleLeftSprite;
    private Sprite middleMiddleSprite;
    private Sprite middleRightSprite;
    private Sprite bottomLeftSprite;
    private Sprite bottomMiddleSprite;
    private Sprite bottomRightSprite;
   
    // offset scale9 grid, that takes in to account placeObject x/y offsets
    private Rect offsetScale9Grid;
    private Vector2 drawSize;

    private DisplayObjectContainer container;

	public Scale9MovieClip()
	{
        // Slicing waits for ADDED_TO_STAGE. init then reads the first child and scale9Grid.
        addEventListener(CEvent.ADDED_TO_STAGE, init);
    }

	public Scale9MovieClip( string linkage ) : base(linkage)
	{
        addEventListener(CEvent.ADDED_TO_STAGE, init);
    }
  
    private void init(CEvent e)
    {
        // Slices once; a later ADDED_TO_STAGE would find the tile container as the first child.
        removeEventListener(CEvent.ADDED_TO_STAGE, init);

        // I removed the need for a button instance with a '_scale9' name in
        // the swf. you can add your movieclip directly to the stage (mc.addChild(sprite);)
        // and it will take that to do the Scale9 scaling. To use this technique; create
        // the movie clip, enable scale 9 (mc.scale9Grid = new Rect(11, 0, 270, 70); ) and add
        // it to the stage (stage.addChild(mc)). Your sprite artwork then doesn't need to be
        // inside its own root clip
        Sprite inner = getChildAt<Sprite>(0); 

        //test code to create a container 0,0 based
        container = new DisplayObjectContainer();
        // The container takes the inner sprite's offset, so tiles cut from 0,0 land where the
        // original art was.
        container.x = inner.x;
        container.y = inner.y;
                
        // Index 0 keeps the tiles below any other children.
        addChildAt(container, 0);
        removeChild(inner); // overkill, but if the <inner> sprite has children, this will dispose of them	

        // Only the first draw op is sliced, so the artwork must be a single bitmap.
        GraphicsDrawOP op = inner.graphics.drawOPs[0];

        // The movieclip placeObject offset may have changed the scale9Grid placement, so figure out the new scale9Grid
        offsetScale9Grid = new Rect(scale9Grid.x - inner.x, scale9Grid.y - inner.y, scale9Grid.width, scale9Grid.height);

        drawSize.x = op.drawWidth;
        drawSize.y = op.drawHeight;

        // Example: grid (11,10,270,50) with inner at (5,0) gives an offset grid of (6,10,270,50).
        // The top-left tile is then 6x10, the middle column starts at 6 and the right column at
        // 276. Bottom tiles reuse the top inset (10) as their height, so top and bottom borders
        // are assumed equal.
        topLeftSprite = createRectTile(op, new Rect(0, 0, offsetScale9Grid.x, offsetScale9Grid.y));

        // draw middle top, shifted to the indended left side
        topMiddleSprite = createRectTile(op, new Rect(offsetScale9Grid.x, 0, (offsetScale9Grid.xMax - offsetScale9Grid.x), offsetScale9Grid.y));
        
        // draw top right
        topRightSprite = createRectTile(op, new Rect(offsetScale9Grid.xMax, 0, op.drawWidth - offsetScale9Grid.xMax, offsetScale9Grid.y));
        
        // draw middle left
        middleLeftSprite = createRectTile(op, new Rect(0, offsetScale9Grid.y, offsetScale9Grid.x, (offsetScale9Grid.yMax - offsetScale9Grid.y)));

        // draw middle
        middleMiddleSprite = createRectTile(op, new Rect(offsetScale9Grid.x, offsetScale9Grid.y, (offsetScale9Grid.xMax - offsetScale9Grid.x), (offsetScale9Grid.yMax - offsetScale9Grid.y)));

        // draw middle right
        middleRightSprite = createRectTile(op, new Rect(offsetScale9Grid.xMax, offsetScale9Grid.y, (op.drawWidth - offsetScale9Grid.xMax), (offsetScale9Grid.yMax - offsetScale9Grid.y)));

        // draw bottom left
        bottomLeftSprite = createRectTile(op, new Rect(0, offsetScale9Grid.yMax, offsetScale9Grid.x, offsetScale9Grid.y));

        // draw bottom middle
        bottomMiddleSprite = createRectTile(op, new Rect(offsetScale9Grid.x, offsetScale9Grid.yMax, (offsetScale9Grid.xMax - offsetScale9Grid.x), offsetScale9Grid.y));

        // draw bottom right
        bottomRightSprite = createRectTile(op, new Rect(offsetScale9Grid.xMax, offsetScale9Grid.yMax, (op.drawWidth - offsetScale9Grid.xMax), offsetScale9Grid.y));
        
        // Lays out once so the tiles are placed before the first frame.
        layoutScale9();
    }

    /// <summary>
    /// Crops the draw op's texture to a rect in draw pixels and adds the tile to the container.
    /// </summary>
    private Sprite createRectTile( GraphicsDrawOP op, Rect localScale9Grid )
    {
        Sprite tile = new Sprite();

        UVImage uvimage = new UVImage(op);
        uvimage = uvimage.cropLocal(localScale9Grid);
        uvimage.applyToSprite(tile);
        container.addChild(tile);
        
        return tile;
    }

    /// <summary>
    /// Because this uses new rather than override, only references typed as Scale9MovieClip
    /// relayout here. Through a MovieClip reference, the change shows at the next updateFrame.
    /// </summary>
    public new float scaleX 
	{
		get { return base.scaleX; }
		set
        {
            base.scaleX = value;
            layoutScale9();
        }
	}

	 public new float scaleY 
	{
		get { return base.scaleY; }
		set
        {
            base.scaleY = value;
            layoutScale9();
        }
	}

    public override void updateFrame(CEvent e)
    {
        // Relayout every frame, so scale set through base-typed references still takes effect.
        layoutScale9();
        base.updateFrame(e);
    }

    /// <summary>
    /// Needs the tiles from init, so the clip must already be on stage. Corners get 1/scale to keep
    /// their pixel size on screen, e.g. at scaleX 2 they get 0.5. Edges and centre stretch between
    /// them. A zero scale divides by zero.
    /// </summary>
    private void layoutScale9()
    {
        float sx = scaleX;
        float sy = scaleY;

        // Both edges use the top-right tile's current size, which the previous pass scaled.
        float rightEdge = (drawSize.x - topRightSprite.width * sx);
        float bottomEdge = (drawSize.y - topRightSprite.height * sy);
        // Inset in local units, e.g. a 6 pixel border at scaleX 2 gives 3, which draws as 6 on
        // screen.
        float left = offsetScale9Grid.x * (1 / sx);
        float top = offsetScale9Grid.y * (1 / sy);

        topLeftSprite.x = 0f;
        topLeftSprite.y = 0f;
        topLeftSprite.scaleX = 1 / sx;
        topLeftSprite.scaleY = 1 / sy;

        topMiddleSprite.x = left;
        topMiddleSprite.width = rightEdge - topLeftSprite.width * sx;
        topMiddleSprite.scaleY = 1 / sy;

        topRightSprite.x = rightEdge;
        topRightSprite.scaleX = 1 / sx;
        topRightSprite.scaleY = 1 / sy;

        middleLeftSprite.x = 0f;
        middleLeftSprite.y = top;
        middleLeftSprite.scaleX = 1 / sx;
        middleLeftSprite.height = bottomEdge - topLeftSprite.height * sy;

        middleMiddleSprite.x = left;
        middleMiddleSprite.y = top;
        middleMiddleSprite.width = rightEdge - topLeftSprite.width * sx;
        middleMiddleSprite.height = bottomEdge - topLeftSprite.height * sy;

        middleRightSprite.x = rightEdge;
        middleRightSprite.y = top;
        middleRightSprite.scaleX = 1 / sx;
        middleRightSprite.height = bottomEdge - topLeftSprite.height * sy;

        bottomLeftSprite.x = 0f;
        bottomLeftSprite.y = bottomEdge;
        bottomLeftSprite.scaleX = 1 / sx;
        bottomLeftSprite.scaleY = 1 / sy;

        bottomMiddleSprite.x = left;
        bottomMiddleSprite.y = bottomEdge;
        bottomMiddleSprite.width = rightEdge - topLeftSprite.width * sx;
        bottomMiddleSprite.scaleY = 1 / sy;

        bottomRightSprite.x = rightEdge;
        bottomRightSprite.y = bottomEdge;
        bottomRightSprite.scaleX = 1 / sx;
        bottomRightSprite.scaleY = 1 / sy;
    }
}

// A simple wrapper to aid in cropping images. nothing
//uniSWN specific but it has uses that are (depending on the use case) much less
//CPU intensive than using a professional drawing library
public class UVImage
{
    private Material material;
    private Rect uvRect;
    private Vector2 size;
    
    /// <summary>
    /// Used by cropLocal, which fills the fields directly.
    /// </summary>
    public UVImage()
    {
    }

    public UVImage(GraphicsDrawOP op)
    {
        material = op.material;
        uvRect = op.srcRect;
        size = new Vector2(op.drawWidth, op.drawHeight);
    }

    /// <summary>
    /// Maps a rect in draw pixels to a UV sub-rect. Example: UV width 0.5 over drawWidth 100 gives
    /// 0.005 per pixel, so x 10, w 20 gives UV x + 0.05, w 0.1. The rect is not clamped to the
    /// image.
    /// </summary>
    public UVImage cropLocal(Rect rect)
    {
        UVImage result = new UVImage();       
        float scale = uvRect.width / size.x;
        float vScale = uvRect.height / size.y;
        result.size = new Vector2(rect.width, rect.height);
        result.uvRect = new Rect(uvRect.x + rect.x * scale, uvRect.y + rect.y * vScale, rect.width * scale, rect.height * vScale);
        result.material = material;
        return result;
    }

    public void applyToSprite(Sprite sprite)
    {
        // Draws at the sprite's origin at pixel size. Placement is left to the caller.
        sprite.graphics.drawRectUV(material, uvRect, new Rect(0, 0, size.x, size.y));
    }
}
