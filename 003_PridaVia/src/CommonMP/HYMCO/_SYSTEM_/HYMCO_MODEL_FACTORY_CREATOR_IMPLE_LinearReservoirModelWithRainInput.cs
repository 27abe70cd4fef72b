/*
 * Exposes the linear reservoir model factory to the hosting framework. CreateFactory returns a new
 * LinearReservoirModelWithRainInputFactory on every call, and that factory builds the model, its
 * buffer and its templates.
 */
using System;
using CommonMP.HYMCO.Interface.Model;
using PridaVia;

namespace CommonMP.HYMCO._SYSTEM_
{
    public class HYMCO_MODEL_FACTORY_CREATOR_IMPLE : HYMCO_MODEL_FACTORY_CREATOR
    {
        //-----------------------------
        // 制約 1
        // throw new NotImplementedException();はしてはならぬ。
        // 不都合であれば、nullを返すこと。
        //-----------------------------

        /// <summary>
        /// ファクトリインスタンスの生成
        /// </summary>
        /// <returns></returns>
        public McModelFactory CreateFactory()
        {
            return new LinearReservoirModelWithRainInputFactory();
        }
    }
}
