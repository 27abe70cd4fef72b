/*
 * Creates the parts of the kinematic-wave model for the single kind
 * SIMPLE_RIVER_KINEMATIC_WAVE_KIND: the model object, its calculation info, its editable property
 * set with defaults, and an empty initial info. It returns null for any other kind. The property
 * keys registered here are the names SetProperty reads back. The port patterns registered here are
 * the ones the connection checks accept. GetCalModelInfoList describes the model for the model
 * library list.
 */
using CommonMP.HYMCO.Interface;
using CommonMP.HYMCO.Interface.Data;

using CommonMP.HYSSOP.CoreImpl;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYMCO.Interface.Model;
using CommonMP.HYMCO.CoreImpl.Data;

namespace PridaVia
{
	public class SimpleRoutingModelWithKinematicWaveFactory : McBasicModelFactoryBase
	{
		public SimpleRoutingModelWithKinematicWaveFactory()
		  : base()
		{ }


		public override HySID CreateFactoryID()
		{
			// IDの指定（最初に親クラスで定義されたIDに設定されている）
			return SimpleRoutingModelWithKinematicWaveDefine.HYDROLOGY_MODEL_LIB;
		}

		public override McCalModel CreateCalModel(HySObjectKind csModelKind)
		{
			McCalModel csRet = null;
			if (csModelKind == SimpleRoutingModelWithKinematicWaveDefine.SIMPLE_RIVER_KINEMATIC_WAVE_KIND)
			{
				csRet = new SimpleRoutingModelWithKinematicWave();
			}
			return csRet;
		}

		/// <summary>
		/// The type created here matches the cast that SetProperty applies to its calculation info.
		/// </summary>
		public override McCalInfo CreateCalInfo(HySObjectKind csModelKind)
		{
			McCalInfo csRet = null;

			if (csModelKind == SimpleRoutingModelWithKinematicWaveDefine.SIMPLE_RIVER_KINEMATIC_WAVE_KIND)
			{
				csRet = new SimpleRoutingModelWithKinematicWaveInfo();
			}

			return csRet;
		}

		//< 転送プロパティクラスの作成
		public override McCellModelPropertyIF CreateModelProperty(
			HySID  csLibraryID,
			HySObjectKind    csModelKind)
		{
			//< ライブラリチェック
			if (!EqualFactory(csLibraryID)) return null;

			McCellModelPropertyInfo csRet = null;

			if (csModelKind == SimpleRoutingModelWithKinematicWaveDefine.SIMPLE_RIVER_KINEMATIC_WAVE_KIND)
			{
				//< ベースクラスの設定
				csRet = new McCellModelPropertyInfo(csLibraryID, csModelKind);
				// Sets a default step of 60 s, which SetProperty turns into m_csDltTime and mDt.
				csRet.SetStepTime(60.0);

				//< 追加属性の設定
				//---- 河川長 ----
				csRet.AddInfoType("mL", "河道長 (m)", McDefine.ValKind.DOUBLE_TYPE);
				csRet.SetInfo("mL", 800.0);
				//---- 河幅 ----
				csRet.AddInfoType("mB", "河道幅 (m)", McDefine.ValKind.DOUBLE_TYPE);
				csRet.SetInfo("mB", 1.0);
				//---- 勾配 ----
				csRet.AddInfoType("mG", "河道勾配 (tangent の値)", McDefine.ValKind.DOUBLE_TYPE);
				// The gradient is given as a tangent; SetProperty converts it to a sine.
				csRet.SetInfo("mG", 0.00418);
				//---- マニンング粗度係数 ----
				csRet.AddInfoType("mMan", "マニングの粗度係数 (m-s)", McDefine.ValKind.DOUBLE_TYPE);
				csRet.SetInfo("mMan", 0.03);
				//---- 区間分割 ----
				csRet.AddInfoType("mDiv", "区間分割数 (-)", McDefine.ValKind.LONG_TYPE);
				csRet.SetInfo("mDiv", 20L);
				//---- 差分重み係数 ----
				csRet.AddInfoType("mTheta", "差分重み係数 (-)", McDefine.ValKind.DOUBLE_TYPE);
				// A value of 0.65 weights the new time level more than the old one in the
				// finite-difference step.
				csRet.SetInfo("mTheta", 0.65);
				//---- R = mK * pow(A, mZ) (m系)
				csRet.AddInfoType("mK", "R = mK * pow(A, mZ) (m系)によるmk", McDefine.ValKind.DOUBLE_TYPE);
				csRet.SetInfo("mK", 0.0171937);
				csRet.AddInfoType("mZ", "R = mK * pow(A, mZ) (m系)によるmZ", McDefine.ValKind.DOUBLE_TYPE);
				csRet.SetInfo("mZ", 1.0);

				//< 入出力パターンの親クラスの作成
				McTranInfoPattern csInPatternTop = csRet.CreateTranInforPattern(
					SimpleRoutingModelWithKinematicWaveDefine.IN_PATTERN_TOP,
					McTranInfoDefine.SINGLE_CELL_SERIAL,
					"上流端流入") as McTranInfoPattern;
				// The upstream port carries a single flow value in m3/s, matching the index 0 that
				// Initialize and Calculate read.
				HySDataCharacteristicInCell csInCharaFlow = csInPatternTop.CreateCellDataCharacteristic(1);
				//< 要素データの設定
				csInCharaFlow.SetDataKind(0, "流量", HySDataKindDefine.QUANTITY_OF_WATER_FLOW, "m3/sec");
				//<< 入出力パターンへの要素データの追加
				csInPatternTop.SetCellDataCharacteristic(csInCharaFlow);
				csInPatternTop.SetInterpolateType(HySDefine.InterpolateType.BEFORE_NEIGHBORHOOD);
				csRet.AddReceivePattern(csInPatternTop);

				// Only a downstream send port is registered, and DataFusion writes the end
				// discharge into its first value.
				McTranInfoPattern csOutPatternBottom = csRet.CreateTranInforPattern(
					SimpleRoutingModelWithKinematicWaveDefine.OUT_PATTERN_BOTTOM,
					McTranInfoDefine.SINGLE_CELL_SERIAL,
					"下流端出力") as McTranInfoPattern;
				HySDataCharacteristicInCell csOutCharaFlow = csOutPatternBottom.CreateCellDataCharacteristic(1);
				//< 要素データの設定
				csOutCharaFlow.SetDataKind(0, "流量", HySDataKindDefine.QUANTITY_OF_WATER_FLOW, "m3/sec");
				//<< 入出力パターンへの要素データの追加
				csOutPatternBottom.SetCellDataCharacteristic(csOutCharaFlow);
				csRet.AddSendPattern(csOutPatternBottom);
			}

			return csRet;
		}

		/// <summary>
		/// The initial info carries no extra fields; its McInitialInfo type alone makes Initialize
		/// run the steady-state start.
		/// </summary>
		public override McPropertyInfoRoot CreateModelInitialInfo(
		  HySID csLibraryID,
		  HySObjectKind csModelKind)
		{
			//< ライブラリチェック
			if (!EqualFactory(csLibraryID)) return null;

			McInitialInfo csRet = null;

			if ((csModelKind == SimpleRoutingModelWithKinematicWaveDefine.SIMPLE_RIVER_KINEMATIC_WAVE_KIND))
			{
				csRet = new McInitialInfo(csLibraryID, csModelKind);
			}

			return csRet;
		}


		//< 計算モデルに必要なリストに一つの計算情報クラスを連結
		public override HySDataLinkedList    GetCalModelInfoList()
		{
			McModelInfo csCalModelInfo = null;

			csCalModelInfo = new McModelInfo(
			  GetFactoryID(),
			  McModelLibraryDefine.DIVISION_CALCULATION_MODEL,
			  McModelLibraryDefine.MODEL_CLASSIFICATION_CAL_RIVER,
			  SimpleRoutingModelWithKinematicWaveDefine.SIMPLE_RIVER_KINEMATIC_WAVE_KIND,
			  SimpleRoutingModelWithKinematicWaveDefine.SIMPLE_RIVER_KINEMATIC_WAVE_NAME);
			csCalModelInfo.SetVersionInf("Ver1.0 ");
			csCalModelInfo.SetSummaryInf("キネマティックウェーブ法による簡易河道流流出モデル");
			csCalModelInfo.SetCreatorInf("Sample Creator");
			csCalModelInfo.SetIconName("Lane");

			// Appends the entry to the inherited list and returns that same list.
			m_csCalModelInforList.AddLast(csCalModelInfo);

			return m_csCalModelInforList;
		}
	}
}
