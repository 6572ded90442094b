/*
 * Wraps an IHostDataComparer object in a Comparison<MyHostData> delegate, so its comparison can be
 * passed wherever such a delegate is expected, such as a sort.
 */
using System;


namespace CompilerGenerated
{
	[Serializable]
	internal sealed class HostDataComparerAdapter
	{
        protected IHostDataComparer comparer;
		public HostDataComparerAdapter( IHostDataComparer from)  { comparer = from; }

        public int  Invoke(global::MyHostData x, global::MyHostData y)
        {
			return comparer.Invoke(x, y);
		}

	    public static System.Comparison<global::MyHostData> Adapt(IHostDataComparer from)
	    {
		    return new System.Comparison<global::MyHostData>(new HostDataComparerAdapter(from).Invoke);
	    }
		
	}

}
