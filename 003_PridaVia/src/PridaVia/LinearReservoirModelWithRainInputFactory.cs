/*
 * Builds everything the framework needs for the linear reservoir kind: the model object, its
 * calculation buffer, a property template and an initial-info template. It also adds a catalogue
 * entry. The property template holds the coefficient, area, step time and port patterns; the
 * initial-info template holds the starting storage. Each creator returns null unless the requested
 * kind is PridaVia.LinearReservoirModelWithRainInput, and the two template creators also return
 * null for a library ID that EqualFactory rejects. The keys and pattern IDs set here are the ones
 * the model reads back in SetProperty, Initialize, Calculate and DataFusion, so renaming one side
 * breaks the other.
 */
using System;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYMCO.Interface.Model;
using CommonMP.HYMCO.CoreImpl.Data;

namespace PridaVia
{
    public class LinearReservoirModelWithRainInputFactory : McBasicModelFactoryBase
    {
        //-----------------------------
        // 制約 1
        // throw new NotImplementedException();はしてはならぬ。
        // 不都合であれば、nullを返すこと。
        //-----------------------------

        /// <summary>
        /// ライブラリ名クリエイタ
        /// </summary>
        /// <returns>ライブラリ名</returns>
        public override HySID CreateFactoryID()
        {
            // Every instance reports the same library ID constant from
            // LinearReservoirModelWithRainInputDefine.
            return LinearReservoirModelWithRainInputDefine.HYDROLOGY_MODEL_LIB;
        }

        /// <summary>
        /// 計算モデルを返すメソッド
        /// できる限り計算バッファは、本体クラスで扱う。
        /// </summary>
        /// <param name="csModelKind">モデル型別名</param>
        /// <returns>計算モデル</returns>
        public override McCalModel CreateCalModel(HySObjectKind csModelKind)
        {
            McCalModel csCalModel = null;
            // Any kind other than the custom reservoir kind falls through, and null is returned.
            if (csModelKind == LinearReservoirModelWithRainInputDefine.HYDROLOGY_CUSTOM_RESERVOIR_KIND)
            {
                csCalModel = new LinearReservoirModelWithRainInput();
            }
            else
            {
            }
            return csCalModel;
        }

        /// <summary>
        /// 計算モデル情報（計算モデルが保持する計算バッファを統合したもの）を返すメソッド
        /// </summary>
        /// <param name="csModelKind">モデル型別名</param>
        /// <returns>計算モデル情報</returns>
        public override McCalInfo CreateCalInfo(HySObjectKind csModelKind)
        {
            McCalInfo csCalInfo = null;
            // The model's SetProperty casts its calculation buffer to this type, so the model and
            // the buffer must stay paired under the same kind.
            if (csModelKind == LinearReservoirModelWithRainInputDefine.HYDROLOGY_CUSTOM_RESERVOIR_KIND)
            {
                csCalInfo = new LinearReservoirModelWithRainInputInfo();    // 時間変化分を計算できる貯留池計算モジュール
            }
            else
            {
            }
            return csCalInfo;
        }


        //-----------------------------
        // 基本的に INFOが INITIALIZE EDITで KIND名が施行されているものには デフォルト値を設定しておく。

        /// <summary>
        ///   モデルプロパティ情報作成
        /// </summary>
        /// <returns>リーチプロパティ</returns>
        /// <param name="csLibraryID">ライブラリID</param>
        /// <param name="csModelKind">モデル型別名</param>
        public override McCellModelPropertyIF CreateModelProperty(HySID csLibraryID, HySObjectKind csModelKind)
        {
            // A library ID that EqualFactory rejects yields null before the kind is even checked.
            if (EqualFactory(csLibraryID) == false)
            {
                return null;
            }
            McCellModelPropertyInfo csBuff = null;
            if (csModelKind == LinearReservoirModelWithRainInputDefine.HYDROLOGY_CUSTOM_RESERVOIR_KIND)
            {
                csBuff = new McCellModelPropertyInfo(csLibraryID, csModelKind);

                // Default step of 10. SetProperty reads it back as both the time increment and
                // m_dt.
                csBuff.SetStepTime(10.0);

                McTranInfoPattern csTempReceivePattern;
                HySDataCharacteristicInCell csCellDataCharacteristic;

                // These key strings must equal those read in SetProperty. m_k is per second, so
                // multiplying it by storage in m3 gives an outflow in m3/s.
                csBuff.AddInfoType("m_k", "貯留量に対する流出係数" + "[1/sec]", McDefine.ValKind.DOUBLE);
                csBuff.SetInfo("m_k", 0.66);
                
                csBuff.AddInfoType("m_area", "貯留池面積" + "[m2]", McDefine.ValKind.DOUBLE);
                csBuff.SetInfo("m_area", 100.0);

                // Input
                csTempReceivePattern = csBuff.CreateTranInforPattern(LinearReservoirModelWithRainInputDefine.IN_PATTERN_TOP,
                       McTranInfoDefine.SINGLE_CELL_SERIAL, "上流端流入") as McTranInfoPattern;
                // One data slot, which Calculate reads as slot 0.
                csCellDataCharacteristic = csTempReceivePattern.CreateCellDataCharacteristic(1);
                csCellDataCharacteristic.SetDataKind(0, "流量", HySDataKindDefine.QUANTITY_OF_WATER_FLOW,"m3/sec");
                csTempReceivePattern.SetCellDataCharacteristic(csCellDataCharacteristic);
                // Linear interpolation lets Calculate read values at the start and end of each
                // step, even between stored points.
                csTempReceivePattern.SetInterpolateType(HySDefine.InterpolateType.LINEAR);
                csBuff.AddReceivePattern(csTempReceivePattern);
                
                csTempReceivePattern = csBuff.CreateTranInforPattern(LinearReservoirModelWithRainInputDefine.IN_RAINDATA_POINT,
                       McTranInfoDefine.SINGLE_CELL_SERIAL, "一様雨量強度") as McTranInfoPattern;
                csCellDataCharacteristic = csTempReceivePattern.CreateCellDataCharacteristic(1);
                // Rainfall is declared in mm/hour, which Calculate converts with the area and the
                // /1000/3600 factors.
                csCellDataCharacteristic.SetDataKind(0, "単位時間雨量強度", HySDataKindDefine.SCALOR_RAIN_FALL, "mm/hour");
                csTempReceivePattern.SetCellDataCharacteristic(csCellDataCharacteristic);
                csTempReceivePattern.SetInterpolateType(HySDefine.InterpolateType.LINEAR);
                csBuff.AddReceivePattern(csTempReceivePattern);

                // Output
                McTranInfoPattern csTempSendPattern;
                csTempSendPattern = csBuff.CreateTranInforPattern(LinearReservoirModelWithRainInputDefine.OUT_PATTERN_BOTTOM,
                       McTranInfoDefine.SINGLE_CELL_SERIAL, "下流端出力") as McTranInfoPattern;
                // Two slots whose order must match DataFusion: index 0 is flow and index 1 is
                // stored volume.
                csCellDataCharacteristic = csTempSendPattern.CreateCellDataCharacteristic(2);
                csCellDataCharacteristic.SetDataKind(0, "流量", HySDataKindDefine.QUANTITY_OF_WATER_FLOW,"m3/sec");
                csCellDataCharacteristic.SetDataKind(1, "貯水量", HySDataKindDefine.WATER_VOLUME, "m3");
                csTempSendPattern.SetCellDataCharacteristic(csCellDataCharacteristic);
                csBuff.AddSendPattern(csTempSendPattern);
            }
            else
            {
            }

            return csBuff;
        }

        /// <summary>
        /// モデル初期情報作成
        /// </summary>
        /// <param name="csLibraryID">ライブラリID</param>
        /// <param name="csModelKind">モデル型別名</param>
        /// <returns>モデル初期情報</returns>
        public override McPropertyInfoRoot CreateModelInitialInfo(HySID csLibraryID, HySObjectKind csModelKind)
        {
            if (EqualFactory(csLibraryID) == false)
            {
                return null;
            }
            McInitialInfo csBuff = null;
            if (csModelKind == LinearReservoirModelWithRainInputDefine.HYDROLOGY_CUSTOM_RESERVOIR_KIND)
            {
                // Initial info is built only for the custom kind; any other kind yields null.
                csBuff = new McInitialInfo(csLibraryID, csModelKind);
                
                csBuff.AddInfoType("m_storage", "初期貯留量(m3)", McDefine.ValKind.DOUBLE);
                // Default starting storage of 10 m3, which the model's Initialize reads under the
                // same key.
                csBuff.SetInfo("m_storage", 10.0);
            }
            else
            {
            }
            return csBuff;
        }

        /// <summary>
        /// 計算条件情報リストクリエータ
        /// </summary>
        /// <returns>計算条件情報リスト</returns>
        public override HySDataLinkedList GetCalModelInfoList()
        {
            McModelInfo csBuff = null;
            // Files the model under river calculation models, using the custom kind and name.
            csBuff = new McModelInfo(GetFactoryID(),
                McModelLibraryDefine.DIVISION_CALCULATION_MODEL,
                McModelLibraryDefine.MODEL_CLASSIFICATION_CAL_RIVER,
                LinearReservoirModelWithRainInputDefine.HYDROLOGY_CUSTOM_RESERVOIR_KIND,
                LinearReservoirModelWithRainInputDefine.HYDROLOGY_CUSTOM_RESERVOIR_NAME);
            csBuff.SetVersionInf("Ver1.0 ");			//バージョン情報
            csBuff.SetSummaryInf("機能を追加した線形貯水池モデル");				//モデルの説明
            csBuff.SetCreatorInf("Example Lab");			//作成者情報
            csBuff.SetIconName("Lane");
            // Each call appends one more entry to the inherited list and then returns that list.
            m_csCalModelInforList.AddLast(csBuff);
            return m_csCalModelInforList;
        }
    }
}
