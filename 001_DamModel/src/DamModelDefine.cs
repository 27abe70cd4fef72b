/*
 * Holds the static identifiers that the dam model library shares with its factory: the library ID,
 * paired kind and name values for several models, and the IDs that label data transfer patterns.
 * DamModelFactory returns HYDROLOGY_MODEL_LIB as its factory ID and compares requested kinds
 * against HYDROLOGY_DAM_KIND. It builds its receive and send patterns from IN_PATTERN_TOP,
 * IN_RAINDATA_POINT, OUT_PATTERN_BOTTOM and OUT_PATTERN_COND. Each kind constant is paired with a
 * name built from the same string, so the two stay in step only if both are edited together. The
 * values are created once, when the class is first used, and are read through the class name
 * rather than through an instance.
 */
using CommonMP.HYSSOP.Interface;
using CommonMP.HYSSOP.CoreImpl.HSData;

namespace PridaVia
{
    /// <summary>
    /// DamModelDefine の概要の説明です
    /// </summary>
    public class DamModelDefine 
    {
        /// <summary>
        /// The constructor does nothing because every member is static, so an instance holds no
        /// state. Callers such as DamModelFactory read the identifiers through the class name.
        /// Changing a value here also changes the ID the factory reports, the kind it accepts and
        /// the transfer patterns it registers.
        /// </summary>
        public DamModelDefine()
        {
        }
		
        
        //-------------------------------------------------------------------
        /// <summary>
        /// モデルライブラリのIDを定義する。(Damモデルライブラリ)
        /// モデルライブラリを区別するためにハイドロバスケット全体で一意でなければならない。
        /// </summary>
        public static readonly HySID	HYDROLOGY_MODEL_LIB			= new HySID("PridaVia.DamModel.Factory");
        /// <summary>
        /// モデルライブラリのIDを定義する。(property-screen-FactoryLibrary)
        /// モデルライブラリを区別するためにハイドロバスケット全体で一意でなければならない。
        /// </summary>
        public static HySID	PROPERTY_SCREEN_FACTORY_LIB_ID = new HySID("PridaVia.DamModel.PropertyScreenFactory");

        //-------------------------------------------------------------------
        /// <summary>
        ///	モデルの種別を定義する。(指定ルールによる貯留型構造物モデル)
        /// モデルの種別を区別するためにモデルライブラリ全体で
        /// </summary>
        public static readonly HySObjectKind	HYDROLOGY_LINEAR_RESERVOIR_KIND = new HySObjectKind("PrileRioLinearReservoirModel");
        /// <summary>
        ///	モデルの名称を定義する。(指定ルールによる貯留型構造物モデル)
        /// </summary>
        public static readonly HySString	HYDROLOGY_LINEAR_RESERVOIR_NAME = new HySString("PrileRioLinearReservoirModel");

        //-------------------------------------------------------------------
        /// <summary>
        ///	モデルの種別を定義する。(任意ルールによる貯留型構造物モデル)
        /// モデルの種別を区別するためにモデルライブラリ全体で
        /// </summary>
        public static readonly HySObjectKind	HYDROLOGY_CUSTOM_RESERVOIR_KIND = new HySObjectKind("PrileRioLinearReservoirModelWithRainInput");
        /// <summary>
        ///	モデルの名称を定義する。(任意ルールによる貯留型構造物モデル)
        /// </summary>
        public static readonly HySString	HYDROLOGY_CUSTOM_RESERVOIR_NAME = new HySString("PrileRioLinearReservoirModelWithRainInput");

        //-------------------------------------------------------------------
        /// <summary>
        ///	モデルの種別を定義する。(単純河道モデル)
        /// モデルの種別を区別するためにモデルライブラリ全体で
        /// </summary>
        public static readonly HySObjectKind	HYDROLOGY_SIMPLE_KINEMATIC_WAVE_KIND = new HySObjectKind("PrileRioSimpleRiverKinematicWaveModel");
        /// <summary>
        ///	モデルの名称を定義する。(単純河道モデル)
        /// </summary>
        public static readonly HySString	HYDROLOGY_SIMPLE_KINEMATIC_WAVE_NAME = new HySString("PrileRioSimpleRiverKinematicWaveModel");

        //-------------------------------------------------------------------
        /// <summary>
        ///	モデルの種別を定義する。(任意ルールによる河道モデル)
        /// モデルの種別を区別するためにモデルライブラリ全体で
        /// </summary>
        public static readonly HySObjectKind	HYDROLOGY_KINEMATIC_WAVE_KIND = new HySObjectKind("PrileRioRiverKinematicWaveModel");
        /// <summary>
        ///	モデルの名称を定義する。(任意ルールによる河道モデル)
        /// </summary>
        public static readonly HySString	HYDROLOGY_KINEMATIC_WAVE_NAME = new HySString("PrileRioRiverKinematicWaveModel");

        //-------------------------------------------------------------------
        /// <summary>
        /// モデルの種別を定義する。(河道表現モデル)
        /// </summary>
        public static readonly HySObjectKind	HYDROLOGY_KINEMATIC_EDGE_KIND = new HySObjectKind("PrileRioKinematicWaveEdgeModel");
        /// <summary>
        ///	モデルの名称を定義する。(河道表現モデル)
        /// </summary>
        public static readonly HySString	HYDROLOGY_KINEMATIC_EDGE_NAME = new HySString("PrileRioKinematicWaveEdgeModel");

        //-------------------------------------------------------------------
        /// <summary>
        /// モデルの種別を定義する。(Damモデル)
        /// モデルの種別を区別するためにモデルライブラリ全体で
        /// </summary>
        public static readonly HySObjectKind	HYDROLOGY_SIMPLE_DAM_KIND = new HySObjectKind("PrileRioSimpleDamModel");
        /// <summary>
        /// モデルの名称を定義する。(Damモデル)
        /// </summary>
        public static readonly HySString	HYDROLOGY_SIMPLE_DAM_NAME = new HySString("PrileRioSimpleDamModel");
        
        
        //-------------------------------------------------------------------
        /// <summary>
        /// モデルの種別を定義する。(Damモデル)
        /// モデルの種別を区別するためにモデルライブラリ全体で
        /// </summary>
        public static readonly HySObjectKind	HYDROLOGY_DAM_KIND = new HySObjectKind("PridaVia.DamModel");
        /// <summary>
        /// モデルの名称を定義する。(Damモデル)
        /// </summary>
        public static readonly HySString	HYDROLOGY_DAM_NAME = new HySString("PridaVia.DamModel");




    	//-------------------------------------------------------------------
        /// <summary>
        /// 伝達情報のデータ種別「メッシュー雨量」
        /// </summary>
        public static readonly HySID	IN_RAINDATA_2D = new HySID("RainData2D");

        //-------------------------------------------------------------------
        /// <summary>
        /// 	伝達情報のデータ種別「メッシュー蒸発散量」
		/// </summary>
        public static readonly HySID	IN_EVPDATA_2D = new HySID("EvpData2D");

        //-------------------------------------------------------------------
        /// <summary>
        /// 	伝達情報のデータ種別「流域内降雨強度（平均）」
        /// </summary>
        public static readonly HySID	IN_RAINDATA_POINT = new HySID("RainDataPoint");

        //-------------------------------------------------------------------
        /// <summary>
        /// 	伝達情報のデータ種別「流域内蒸発散強度（平均）」
		/// </summary>
        public static readonly HySID	IN_EVPDATA_POINT = new HySID("EvpDataPoint");


        //-------------------------------------------------------------------
        /// <summary>
        /// 	伝達情報のデータ種別「ダム状態」
		/// </summary>
        public static readonly HySID	OUT_PATTERN_COND = new HySID("DamCondition");
        
        /// <summary>
        /// 上流端流入
        /// </summary>
        public static readonly HySID	IN_PATTERN_TOP = new HySID("TopIn");

        /// <summary>
        /// 横流入
        /// </summary>
        public static readonly HySID	IN_PATTERN_LATERAL = new HySID("Lateral");

        /// <summary>
        /// 下流端出力
        /// </summary>
        public static readonly HySID	OUT_PATTERN_BOTTOM = new HySID("BottomOut");


    }
}
