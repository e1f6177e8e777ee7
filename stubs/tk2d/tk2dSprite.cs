// Stand-in for 2D Toolkit's tk2dSprite (outside code).
public class tk2dSprite : tk2dBaseSprite { }
