/*
 * Holds the shared identifiers that the factory and the model compare against: library and
 * model-kind IDs, and receive and send pattern IDs. The factory registers ports under these same
 * IDs, and the connection checks and Calculate match incoming links by them. Changing a string
 * here therefore changes which links are accepted.
 */
using CommonMP.HYSSOP.CoreImpl.HSData;

namespace PridaVia
{
	public class SimpleRoutingModelWithKinematicWaveDefine
	{
		/******************************************************
		 * 定数宣言                                           *
		 ******************************************************/
		/*--- ライブラリ／モデルＩＤ宣言----------*/
		//（モデルライブラリ）
		public static readonly HySID HYDROLOGY_MODEL_LIB =         new HySID("PridaVia.SimpleRoutingModelWithKinematicWave.Factory");
		//（プロパティ画面ファクトリライブラリ）
		public static       HySID PROPERTY_SCREEN_FACTORY_LIB_ID = new HySID("PridaVia.SimpleRoutingModelWithKinematicWave.PropertyScreenFactory");
		//単純一次元河道キネマティックウェーブ法モデル
		public static readonly HySObjectKind SIMPLE_RIVER_KINEMATIC_WAVE_KIND = new HySObjectKind("PridaVia.SimpleRoutingModelWithKinematicWave");
		public static readonly HySString     SIMPLE_RIVER_KINEMATIC_WAVE_NAME =         new HySString("PridaVia.SimpleRoutingModelWithKinematicWave");

		/*--- 入出力パターンＩＤ ---*/
		//単純一次元（河道用）モデルでは使用しない
		public static readonly HySID  IN_RAINDATA_2D   = new HySID("RainData2D");		//２次元面分布降雨
		public static readonly HySID  IN_EVPDATA_2D    = new HySID("EvpData2D");		//２次元面分布蒸発散
		public static readonly HySID  IN_RAINDATA_POINT = new HySID("RainDataPoint");		//ポイント観測降雨
		public static readonly  HySID IN_EVPDATA_POINT  = new HySID("EvpDataPoint");		//ポイント観測蒸発散
		public static readonly  HySID OUT_PATTERN_COND  = new HySID("DamCondition");		//ダム出力（貯留量）

		//入力タイプ
		public static readonly  HySID  IN_PATTERN_TOP   = new HySID("TopIn");				//上流端流入
		public static readonly  HySID  IN_PATTERN_LATERAL = new HySID("Lateral");			//横流入
		//出力タイプ
		public static readonly  HySID  OUT_PATTERN_BOTTOM = new HySID("BottomOut");			//下流端出力
	}
}
