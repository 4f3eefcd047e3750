
/*
 * Numbered layer indices and helpers that turn them into bit masks, one bit per layer.
 */
namespace Game
{
    public class Layers
    {
	    //设置Layers
		public static int IgnoreRaycast = 2;
		public static int scene = 8;
		public static int player = 9;
		public static int battle = 10;
        public static int Weapon = 11;
        public static int Bullet = 12;

		public static int Default;

		/// <summary>
		/// Sets the bit for layer, e.g. player 9 gives 512. C# masks int shift counts to five bits,
		/// so indices above 31 wrap around.
		/// </summary>
		public static int makeLayerMask(int layer)
		{
			return 1 << layer;
		}
		public static int makeLayerMask(int layer1,int layer2)
		{
			return (1 << layer1) | (1 << layer2);
		}
		public static int makeLayerMask(int layer1,int layer2,int layer3)
		{
			return (1 << layer1) | (1 << layer2) | (1 << layer3);
		}
		/// <summary>
		/// ORs in one bit per listed layer. Duplicates add nothing, and an empty list gives 0.
		/// </summary>
		public static int makeLayerMask(params int[] layers)
		{
		    int mesk = 0;
		    for (int i = 0; i < layers.Length; i++)
		    {
		        mesk = mesk | (1 << layers[i]);
		    }
		    return mesk;
		}

    }
}
