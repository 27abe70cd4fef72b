/*
 * Gives the framework its entry point into this library: an implementation of
 * HYMCO_MODEL_FACTORY_CREATOR whose CreateFactory returns a DamModelFactory.
 */
using CommonMP.HYSSOP.Interface;
using CommonMP.HYSSOP.Interface.HSData;

using CommonMP.HYMCO.Interface;
using CommonMP.HYMCO.Interface.Model;


namespace CommonMP.HYMCO._SYSTEM_
{
	//-----------------------------------------------------------------------
	/// <summary>
	///	「ダムモデルソフトウェア部品」の「クラス・ファクトリ・クリエイター」クラス。
	///	ファクトリを作成する。
	/// </summary>
	public class HYMCO_MODEL_FACTORY_CREATOR_IMPLE : HYMCO_MODEL_FACTORY_CREATOR
	{
		//-------------------------------------------------------------------
		/// <summary>
		/// ファクトリを作成して戻す。
		/// </summary>
		/// <returns>作成した「モデル・ファクトリ」のオブジェクト</returns>
		public McModelFactory CreateFactory()
		{
			// Builds a new factory on each call.
			return new PridaVia.DamModelFactory();
		}
	}
}
