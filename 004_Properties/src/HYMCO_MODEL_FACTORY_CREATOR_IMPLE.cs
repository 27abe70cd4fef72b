/*
 * Gives the framework this library's model factory. Each CreateFactory call returns a new
 * SimpleRoutingModelWithKinematicWaveFactory.
 */
using PridaVia;


namespace CommonMP.HYMCO._SYSTEM_
{
    public class HYMCO_MODEL_FACTORY_CREATOR_IMPLE : HYMCO_MODEL_FACTORY_CREATOR
    {
        public HYMCO_MODEL_FACTORY_CREATOR_IMPLE() : base() { }


        public CommonMP.HYMCO.Interface.Model.McModelFactory CreateFactory()
        {
            //モデルファクトリを返す
            return new SimpleRoutingModelWithKinematicWaveFactory();
        }
    }
}
