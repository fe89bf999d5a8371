// Stand-in for the slicing asset's Slicing2DLayer: the layer a Slicer2D is cut on (the controller cuts Layer1).
public enum Slicing2DLayer
{
    Layer1,
    Layer2
}
