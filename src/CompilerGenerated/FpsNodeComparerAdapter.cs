/*
 * Wraps an IFpsNodeComparer object in a Comparison<FPSPlayerNodeFm> delegate, so its comparison
 * can be passed wherever such a delegate is expected, such as a sort.
 */
using System;


namespace CompilerGenerated
{
	[Serializable]
	internal sealed class FpsNodeComparerAdapter
	{
        protected IFpsNodeComparer comparer;
		public FpsNodeComparerAdapter( IFpsNodeComparer from)  { comparer = from; }

        public int  Invoke(global::FPSPlayerNodeFm x, global::FPSPlayerNodeFm y)
        {
			return comparer.Invoke(x, y);
		}

	    public static System.Comparison<global::FPSPlayerNodeFm> Adapt(IFpsNodeComparer from)
	    {
		    return new System.Comparison<global::FPSPlayerNodeFm>(new FpsNodeComparerAdapter(from).Invoke);
	    }
		
	}

}
