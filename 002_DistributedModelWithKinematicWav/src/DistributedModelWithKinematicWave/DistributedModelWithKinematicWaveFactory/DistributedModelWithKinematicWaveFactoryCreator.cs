/*
 * Implements HYMCO_MODEL_FACTORY_CREATOR. Its CreateFactory returns a new
 * DistributedModelWithKinematicWaveFactory on every call.
 */
#region using文


using CommonMP.HYMCO.Interface;
using CommonMP.HYMCO.Interface.Model;
using CommonMP.HYMCO._SYSTEM_;
using PridaVia;

#endregion

namespace CommonMP.HYMCO._SYSTEM_
{
	public class HYMCO_MODEL_FACTORY_CREATOR_IMPLE : HYMCO_MODEL_FACTORY_CREATOR
	{
		#region override

		public McModelFactory CreateFactory()
		{
			return ( new DistributedModelWithKinematicWaveFactory() );
		}

		#endregion
	}

}
