/*
 * Turns rain and evaporation inputs into discharge through a network of edges, running as a model
 * element. SetProperty reads an edge-connection file and an edge-parameter file into the shared
 * info object, links each edge to its upstream edges and totals the area. Initialize then loads
 * initial discharges from a state file, maps each edge to a cell of the 2D rain grid and computes
 * starting outputs. Each Calculate step feeds every edge its rain and evaporation, sums the
 * discharge of the lowest edges and updates water-balance totals, and DataFusion copies four of
 * those values to every output port. SetProperty must run before Initialize and Calculate, because
 * they use the edge array it builds.
 */
namespace PridaVia
{
    using System;
    using CommonMP.HYMCO.CoreImpl.Tool;
    using CommonMP.HYMCO.Interface.Model;
    using CommonMP.HYMCO.Interface;
    using CommonMP.HYMCO.Interface.Data;
    using CommonMP.HYSSOP.CoreImpl.HSData;
    using CommonMP.HYSSOP.CoreImpl.HSTools;
    using CommonMP.HYMCO.CoreImpl.Data;
    using CommonMP.HYSSOP.Interface.HSData;

    /// <summary>
    /// Connection checks limit inputs to four rain/evaporation patterns and outputs to the bottom
    /// pattern; all model state lives in mInf, which SetProperty takes from the base class's
    /// m_csCalInfo.
    /// </summary>
    public class DistributedModelWithKinematicWave : McForecastModelBase
    {
        #region 接続チェック関数

        /// <summary>
        /// Fails when no input arrives. Otherwise each input whose receive pattern is not one of
        /// the grid or point patterns for rain or evaporation adds its own error, so a single check
        /// reports every bad upstream element instead of stopping at the first.
        /// </summary>
        protected override bool ReceiveConnectionCheck(ref McStructErrorInfo csErrorInf, long lInputDataNum,
            McReceiveCellDataIF[] csInputCellData)
        {
            McLog.DebugOut(this.m_csSimTime, this.GetID(), this.GetType().ToString(), "ReceiveConnectionCheck", "<<Start>>");
            bool ret;
            ret = true;
            if (lInputDataNum == 0)
            {
                csErrorInf.AddCheckErrorData(this.GetID(), DistributedModelWithKinematicWaveDefine.HYDROLOGY_KINEMATIC_EDGE_KIND ,
                    "No receive data.");
                ret = false;
            }
            else if (lInputDataNum > 0)
            {
                for (long i = 0; i < lInputDataNum; i++)
                {
                    // These four patterns are the only ones Calculate knows how to read; anything
                    // else would be silently ignored there, so it is rejected here.
                    if (DistributedModelWithKinematicWaveDefine.IN_EVPDATA_2D.Equals(csInputCellData[i].GetReceivePatternID())
                        || DistributedModelWithKinematicWaveDefine.IN_RAINDATA_2D.Equals(csInputCellData[i].GetReceivePatternID())
                        || DistributedModelWithKinematicWaveDefine.IN_RAINDATA_POINT.Equals(csInputCellData[i].GetReceivePatternID())
                        || DistributedModelWithKinematicWaveDefine.IN_EVPDATA_POINT.Equals(csInputCellData[i].GetReceivePatternID()))
                    {
                        continue;
                    }
                    // The message names the upstream element so the offending connection can be
                    // located.
                    csErrorInf.AddCheckErrorData(this.GetID(), DistributedModelWithKinematicWaveDefine.HYDROLOGY_KINEMATIC_EDGE_KIND ,
                        "Unexpected receive data type. (Received from " + csInputCellData[i].GetUpperElementID().ToString() + ")");
                    ret = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// A missing output only warns, but each output whose send pattern is not the bottom
        /// pattern adds an error and fails the check. DataFusion relies on this, since it writes
        /// the same four values to every port.
        /// </summary>
        protected override bool SendConnectionCheck(ref McStructErrorInfo csErrorInf, long lOutputDataNum, McSendCellDataIF[] csOutputCellData)
        {
            McLog.DebugOut(this.m_csSimTime, this.GetID(), this.GetType().ToString(), "SendConnectionCheck", "<<Start>>");
            bool ret;
            ret = true;
            {
                if (lOutputDataNum == 0)
                {
                    //エッジの下端にはネットワークが接続される可能性があるのでエラーではない、warning
                    csErrorInf.AddCheckWarningData(this.GetID(), DistributedModelWithKinematicWaveDefine.HYDROLOGY_KINEMATIC_EDGE_KIND,
                        "No send port.");
                }

                else if (lOutputDataNum > 0)
                {
                    for (long i = 0; i < lOutputDataNum; i++)
                    {
                        // Only the bottom pattern is accepted; the loop keeps going so every wrong
                        // port is reported.
                        if (DistributedModelWithKinematicWaveDefine.OUT_PATTERN_BOTTOM.Equals(csOutputCellData[i].GetSendPatternID()))
                        {
                            continue;
                        }
                        csErrorInf.AddCheckErrorData(this.GetID(), DistributedModelWithKinematicWaveDefine.HYDROLOGY_KINEMATIC_EDGE_KIND,
                        "Unexpected send data type. (Send To " + csOutputCellData[i].GetLowerElementID().ToString() + ")");
                        ret = false;
                    }
                }
            }

            return ret;
        }
        #endregion

        #region 初期化関数
        /// <summary>
        /// Shared by every phase: SetProperty assigns it and fills the edges, Initialize and
        /// Calculate update discharge and totals, DataFusion reads them. It stays null until
        /// SetProperty runs.
        /// </summary>
        private DistributedModelWithKinematicWaveInfo mInf = null;


        /// <summary>
        /// Loads initial edge discharges from the file named by m_edgeDisFileName, maps edges to
        /// rain-grid cells and derives the starting outflow and summary values. When the initial
        /// data is not an McInitialInfo nothing is read and true is still returned; any exception
        /// while reading returns false after logging the last line read.
        /// </summary>
        protected override bool Initialize(ref McPropertyInfoRoot csInitialData, long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData)
        {
            McLog.DebugOut(this.m_csSimTime, this.GetID(), this.GetType().ToString(), "Initialize", "<<Init>>");

            McInitialInfo Inf = csInitialData as McInitialInfo;

            if (Inf != null) //初期化情報からエッジの初期値を得る
            {
                
                // The state file names edges by number, and these are resolved to array indices
                // through the key table built in SetProperty.
                Inf.GetInfo("m_edgeDisFileName", ref mInf.m_edgeDisFileName);
                long nt = 0;
                string line = "";
                int stateFormat = 0;
                HySFile sf = new HySFile(mInf.m_edgeDisFileName);
                try
                {

                    // A failed open is turned into an exception so the catch below logs the file
                    // name and returns false.
                    if (sf.Open(HySFile.OPEN_MODE.READ_ONLY, HySFile.READ_WRITE_MODE.FUNDAMENTAL, HySFile.DIRECTORY_MODE.FULL_PATH) < 0)
                    {
                        throw new System.Exception("No File.");
                    }
                    while (true)
                    {
                        long c = sf.ReadText(ref line);

                        // A count of 0 or -1 from ReadText ends the scan.
                        if (c == 0 || c == -1)
                        {
                            break;
                        }
                        //コメント無視
                        if (line[0] == '#')
                        {
                            continue;
                        }
                        // Each header is followed by its value on the next line. After the value
                        // is read, line holds the value, so the later header tests in this pass do
                        // not match it. Without a format header, stateFormat stays 0.
                        if (line == "[Data Format Name]")
                        {
                            sf.ReadText(ref line);
                            if (line == "KsEdgeFc Initial State Format")
                            {
                                stateFormat = 0;
                            }
                            else if (line == "KsEdgeFc Initial All State Format")
                            {
                                stateFormat = 1;
                            }
                            else
                            {
                                McLog.DebugOut(this.m_csSimTime, this.GetID(), this.GetType().ToString(), "Initialize", "データフォーマットが読み取れません");
                                // Returning inside the try still runs the finally block, so the
                                // file is closed.
                                return false;
                            }
                        }
                        // This header must come before [Data]; otherwise nt is still 0 and the
                        // data loop reads no lines.
                        if (line == "[Number of Total Edges]")
                        {
                            sf.ReadText(ref line);
                            nt = long.Parse(line);
                            if (nt <= 0)
                            {
                                McLog.DebugOut(this.m_csSimTime, this.GetID(), this.GetType().ToString(), "Initialize", "エッジの数が不正です");
                                return false;
                            }
                        }
                        if (line == "[Data]")
                        {
                            // Each data line starts with the edge number followed by discharges,
                            // split on spaces or colons with empty entries dropped; for example
                            // "12: 0.5 0.8" gives the fields "12", "0.5" and "0.8".
                            for (long jj = 0; jj < nt; jj++)
                            {
                                sf.ReadText(ref line);
                                string[] argstr = line.Split(new[] { ' ', ':' }, StringSplitOptions.RemoveEmptyEntries);
                                // GetKey turns the edge number from the file into the index used
                                // for edgeArray.
                                int ic = mInf.GetKey(long.Parse(argstr[0]));
                                int ndiv = mInf.edgeArray[ic].N();
                                // One slot per node: an edge whose N() is 4 has nodes 0 to 4, so
                                // format 1 expects 5 values after the edge number.
                                double[] initDischarge = new double[ndiv+1];
                                // Format 0 gives only the upper-end and lower-end discharge;
                                // format 1 gives a value for every node.
                                if (stateFormat == 0)
                                {
                                    double qupper = double.Parse(argstr[1]);
                                    double qlower = double.Parse(argstr[2]);
                                    mInf.edgeArray[ic].Discharge(qupper, qlower);
                                }
                                else if (stateFormat == 1)
                                {
                                    for (int ii = 0; ii <= ndiv; ii++)
                                    {
                                        initDischarge[ii] = double.Parse(argstr[ii + 1]);
                                    }
                                    mInf.edgeArray[ic].DischargeAllNodeInit(initDischarge);
                                }
                                // CalcSatArea and CalcStorage are called after the discharge is
                                // set and before the totals below read Sarea() and Storage().
                                mInf.edgeArray[ic].CalcSatArea();
                                mInf.edgeArray[ic].CalcStorage();
                            }
                        }

                    }
                }

                catch (System.Exception ex)
                {
                    // The logged line is the last one read, which is the line being parsed when a
                    // parse error occurs.
                    McLog.DebugOut(this.m_csSimTime, this.GetID(), this.GetType().ToString(), "Initialize", "FileStreamError:" + mInf.m_edgeDisFileName + " Line:" + line);
                    McLog.DebugOut(this.m_csSimTime, this.GetID(), this.GetType().ToString(), "SetProperty", "Message:" + ex.Message);
                    McLog.DebugOut(this.m_csSimTime, this.GetID(), this.GetType().ToString(), "SetProperty", "StackTrace:" + ex.StackTrace);
                    return false;
                }
                finally
                {
                    // Runs on every exit path, including the early returns on a bad format or edge
                    // count.
                    sf.Close();
                }

                long inpcnt = 0;
                long width = 0;
                long height = 0;
                long dim4 = 0;


                // Only the grid rain input sets the mapping. A grid evaporation input is later
                // read at the same Gx/Gy, so it is indexed as if it had the rain grid's layout.
                for (long kk = 0; kk < lInputDataNum; kk++)
                {
                    if (DistributedModelWithKinematicWaveDefine.IN_RAINDATA_2D.Equals(csInputCellData[kk].GetReceivePatternID()))
                    {
                        csInputCellData[kk].GetDimension(ref width, ref height, ref inpcnt, ref dim4);
                        
                        //まず最初に降雨セルの何処にエッジがあるかを対応づけしておく
                        for (long icnt = 0; icnt < mInf.numberOfEdges; icnt++)
                        {
                            double edgex = mInf.edgeArray[icnt].X();
                            double edgey = mInf.edgeArray[icnt].Y();
                            for (long ii = 0; ii < width; ii++)             //経度
                            {
                                double x1 = mInf.m_xorig + ii * mInf.m_dx;
                                double x2 = mInf.m_xorig + (ii + 1) * mInf.m_dx;
                                long jj;
                                for (jj = 0; jj < height; jj++)          //緯度
                                {
                                    double y1 = mInf.m_yorig + jj * mInf.m_dy;
                                    double y2 = mInf.m_yorig + (jj + 1) * mInf.m_dy;
                                    if (x1 <= edgex && edgex < x2 && y1 <= edgey && edgey < y2)
                                    {
                                        mInf.edgeArray[icnt].Gx(ii);
                                        // Rows are counted upward from m_yorig, but the stored row
                                        // index is flipped so row 0 is the top of the grid: with
                                        // height 10, jj = 2 stores Gy 7.
                                        mInf.edgeArray[icnt].Gy((height - 1) - jj);
                                        break;
                                    }
                                }
                                // jj is below height only when the inner loop broke on a match, so
                                // this leaves the column loop once the cell is found. An edge
                                // outside the grid keeps its Gx/Gy unchanged.
                                if (jj < height) break;
                            }
                        }

                    }

                }

                // The starting outflow is the sum of lower-end discharge over the edges flagged as
                // lowest.
                mInf.mQoutn = 0.0;
                double allarea = 0.0;
                double allstorage = 0.0;
                double allevp = 0.0;

                for (long i = 0; i < mInf.numberOfEdges; i++)
                {
                    if (mInf.edgeArray[i].LowestEdge() == true)
                    {
                        mInf.mQoutn += mInf.edgeArray[i].DischargeLowerEnd();
                    }
                    // Only edges whose Atr() is 1 count toward the area, storage and evaporation
                    // totals; lowest edges count toward outflow whatever their Atr().
                    if (mInf.edgeArray[i].Atr()==1)
                    { 
                        allarea += mInf.edgeArray[i].Sarea();
                        allstorage += mInf.edgeArray[i].Storage();
                        allevp += 0 * mInf.edgeArray[i].Cos() * mInf.edgeArray[i].Area() ;

                    }
                }
                // mQoutc keeps this outflow as the previous-step value that the first Calculate
                // averages against.
                mInf.mQoutc = mInf.mQoutn;
                // spSarea is a fraction of mSumArea, the total area from SetProperty.
                mInf.spSarea = allarea / mInf.mSumArea;
                mInf.spStorage = allstorage;
                mInf.spEvp = allevp / mInf.mSumArea * 1000.0 * 3600.0;
            
            }
            return true;
        }

        #endregion

        #region オンライン変更関数

        /// <summary>
        /// Online changes alter nothing and report success.
        /// </summary>
        protected override bool OnlineInitialize(ref McPropertyInfoRoot csInitialData, long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData)
        {
            return true;
        }

        #endregion

        #region 計算関数
        /// <summary>
        /// Advances every edge by one step. For each edge, inputs are read at the step's end time,
        /// the edge is calculated, and lowest edges add to the outflow. Area, storage and
        /// evaporation are then summed and the cumulative water balance is updated. Always returns
        /// 0.
        /// </summary>
        protected override long Calculate(long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData)
        {
            McLog.DebugOut(this.m_csSimTime, this.GetID(), this.GetType().ToString(), "Calculate", "<<Start>>");

            HySCellData nowCellData = null;
            double calcpitchrain = 0;
            // Reset so that mQoutn holds only this step's outflow; the previous step's value is
            // still in mQoutc.
            mInf.mQoutn = 0;  //Qoutは前の時間の値に設定した雨量を計算する
            for (long i = 0; i < mInf.numberOfEdges; i++)
            {

                // An edge with no rain or evaporation input gets 0, and when several inputs share
                // a pattern, the last one in the array wins.
                double rain = 0.0;
                double evp = 0.0;
                for (long j = 0; j < lInputDataNum; j++)
                {
                    // Sampling at m_csSimTime + m_csDltTime takes values at the end of the step
                    // being computed.
                    csInputCellData[j].SetCurrentTime(m_csSimTime + m_csDltTime);
                    if (DistributedModelWithKinematicWaveDefine.IN_RAINDATA_2D.Equals(csInputCellData[j].GetReceivePatternID()))
                    {
                        // Grid inputs are sampled at the edge's cell from Initialize. Point inputs
                        // below always use cell 0, so every edge gets the same value.
                        nowCellData = csInputCellData[j].GetInterpolatedCell(mInf.edgeArray[i].Gx(), mInf.edgeArray[i].Gy());
                        rain = csInputCellData[j].Data(nowCellData,0);
                    }
                    else if (DistributedModelWithKinematicWaveDefine.IN_EVPDATA_2D.Equals(csInputCellData[j].GetReceivePatternID()))
                    {
                        nowCellData = csInputCellData[j].GetInterpolatedCell(mInf.edgeArray[i].Gx(), mInf.edgeArray[i].Gy());
                        evp = csInputCellData[j].Data(nowCellData, 0);
                    }
                    else if (DistributedModelWithKinematicWaveDefine.IN_RAINDATA_POINT.Equals(csInputCellData[j].GetReceivePatternID()))
                    {
                        nowCellData = csInputCellData[j].GetInterpolatedCell(0);
                        rain = csInputCellData[j].Data(nowCellData, 0);
                    }
                    else if (DistributedModelWithKinematicWaveDefine.IN_EVPDATA_POINT.Equals(csInputCellData[j].GetReceivePatternID()))
                    {
                        nowCellData = csInputCellData[j].GetInterpolatedCell(0);
                        evp = csInputCellData[j].Data(nowCellData, 0);
                    }

                }
                // Sums rain times area over every edge, regardless of Atr(); this feeds the
                // cumulative rain volume below.
                calcpitchrain += rain * mInf.edgeArray[i].Area();           //総和した雨量はセルの平均雨量と一致する事が必要

                // Edges are calculated in array order within a single pass.
                mInf.edgeArray[i].Calculate(rain, evp);   //エッジ特性の計算
                //下流端のエッジからネットワークへの流量を求める
                if (mInf.edgeArray[i].LowestEdge() == true)
                {
                    mInf.mQoutn += mInf.edgeArray[i].DischargeLowerEnd();
                }

            }
            //システム値の更新
            double allarea = 0.0;
            double allstorage = 0.0;
            double allevp = 0.0;

            for (long i = 0; i < mInf.numberOfEdges;i++)
            { 
              if (mInf.edgeArray[i].Atr()==1)
              { 
                 allarea += mInf.edgeArray[i].Sarea() ;
                 allstorage += mInf.edgeArray[i].Storage() ;
                 // With ActEvp 3.6, Cos 1 and Area 1000 this adds 3.6*0.001/3600*1000 = 0.001. The
                 // spEvp line reverses the scaling with 1000*3600, so with mSumArea 1000, spEvp
                 // comes out as 3.6, an area-weighted average rate.
                 allevp += mInf.edgeArray[i].ActEvp() * 0.001 / 3600.0 *
                                    mInf.edgeArray[i].Cos() * mInf.edgeArray[i].Area() ;  //水位相当を流量換算そしてエッジの面積を乗じることで体積が得られる
              }
            }
            // Step length in seconds, used for both cumulative volumes.
            long dltsec = this.GetDeltaTime().TotalSec(); //時間刻み
            // Outflow volume for the step uses the trapezoid rule between the previous and current
            // outflow: mQoutc 2, mQoutn 4 and dltsec 3600 add (2+4)*3600*0.5 = 10800.
            mInf.mSumQout += (mInf.mQoutc + mInf.mQoutn) * dltsec * 0.5;
            // Rain volume for the step uses the same 0.001/3600 scaling as evaporation, times the
            // step length in seconds.
            mInf.mSumRain += calcpitchrain * 0.001 / 3600.0 * dltsec;
            // mStorage is cumulative rain minus cumulative outflow since the start; evaporation is
            // not subtracted.
            mInf.mStorage = mInf.mSumRain - mInf.mSumQout;
            // Must follow the trapezoid sum, which needs the previous step's outflow in mQoutc.
            mInf.mQoutc = mInf.mQoutn;
            mInf.spSarea = allarea / mInf.mSumArea ;
            mInf.spStorage = allstorage;
            mInf.spEvp = allevp / mInf.mSumArea * 1000.0 * 3600.0;
            

            return 0;
        }
        #endregion

        #region データ授受関数

        /// <summary>
        /// Every output port gets the same record in its first cell: slot 0 holds the outflow
        /// mQoutn, slot 1 spSarea, slot 2 spStorage and slot 3 spEvp. The prepared cell must
        /// therefore have at least four data slots.
        /// </summary>
        protected override long DataFusion(long lOutputDataNum, ref McSendCellDataIF[] csOutputCellData)
        {
            McLog.DebugOut(this.m_csSimTime, this.GetID(), this.GetType().ToString(), "DataFusion", "<<Start>>");

            HySCellData[] nowCellData = null;

            for (long i = 0; i < lOutputDataNum; i++)
            {

                nowCellData = csOutputCellData[i].PrepareSendCellD1();
                nowCellData[0].m_dData[0] = mInf.mQoutn ;
                nowCellData[0].m_dData[1] = mInf.spSarea ;
                nowCellData[0].m_dData[2] = mInf.spStorage ;
                nowCellData[0].m_dData[3] = mInf.spEvp;
            }

            return 0;
        }

        #endregion

        #region 要素プロパティ設定関数

        /// <summary>
        /// Builds the edge network from properties. It reads the grid origin and spacing and two
        /// file names, reads the connection file and then the parameter file, links upstream edges
        /// and totals the area. Returns false on an unknown format, a non-positive edge count or
        /// any read error.
        /// </summary>
        public override bool SetProperty(McCellModelPropertyIF csCellMdlPropertyInfo)
        {
            McLog.DebugOut(this.m_csSimTime, this.GetID(), this.GetType().ToString(), "SetProperty", "<<Init>>");
            // Assigned before the null check, so mInf is set even when the properties are of
            // another type; in that case nothing else is read and true is returned.
            mInf = (DistributedModelWithKinematicWaveInfo)m_csCalInfo;

            McCellModelPropertyInfo csProp = csCellMdlPropertyInfo as McCellModelPropertyInfo;

            if (csProp != null)
            {
                // Set here because each edge's flow parameters below receive the step length in
                // seconds.
                m_csDltTime = new HySTime(csProp.GetStepTime());
                csProp.GetInfo("m_s1file", ref mInf.m_s1file);
                csProp.GetInfo("m_s2file", ref mInf.m_s2file);
                csProp.GetInfo("m_xorig", ref mInf.m_xorig);
                csProp.GetInfo("m_yorig", ref mInf.m_yorig);
                csProp.GetInfo("m_dx", ref mInf.m_dx);
                csProp.GetInfo("m_dy", ref mInf.m_dy);

                // エッジ接続情報ファイル向け処理
                int formatVersion = 0;
                // Taken from the connection file and then overwritten by the parameter file's
                // count; the linking and area loops at the end use the last value read.
                long nte = 0;
                string line = "";

                HySFile sf = new HySFile(mInf.m_s1file);
                try
                {

                    // A failed open throws so that the catch logs the connection file name and
                    // returns false.
                    if (sf.Open(HySFile.OPEN_MODE.READ_ONLY, HySFile.READ_WRITE_MODE.FUNDAMENTAL, HySFile.DIRECTORY_MODE.FULL_PATH) < 0)
                    {
                        throw new System.Exception("No File.");
                    }

                    while (true)
                    {
                        long c = sf.ReadText(ref line);

                        if (c == 0 || c == -1)
                        {
                            break;
                        }
                        //コメント無視
                        if (line[0] == '#')
                        {
                            continue;
                        }
                        //データフォーマットの確認
                        if (line == "[Data Format Name]")
                        {
                            // The version decides both how TopographicData parses each line and
                            // how areas are assigned at the end.
                            sf.ReadText(ref line);
                            if (line == "edge connection V.2")
                            {
                                formatVersion = 2;
                            }               
                            else if (line == "edge connection V.3")
                            {
                                formatVersion = 3;
                            }
                            else if (line == "edge connection V.4")
                            {
                                formatVersion = 4;
                            }
                            else if (line == "edge connection V.5")
                            {
                                formatVersion = 5;
                            }
                            else
                            {
                                McLog.DebugOut(this.m_csSimTime, this.GetID(), this.GetType().ToString(), "SetProperty", "エッジ接続情報のデータフォーマットが読み取れません");                          

                                return false;
                            }
                        }

                        //エッジ数の確認
                        if (line == "[Number of Total Edges]")
                        {
                            sf.ReadText(ref line);
                            nte = long.Parse(line);
                            if (nte <= 0)
                            {
                                McLog.DebugOut(this.m_csSimTime, this.GetID(), this.GetType().ToString(), "SetProperty", "エッジの数が不正です");                                
                                return false;
                            }

                            // The key table and array are sized here, so this header must come
                            // before [Data]; otherwise nte is 0 and the data section reads
                            // nothing.
                            mInf.InitializeKey(nte);
                            mInf.numberOfEdges = nte;
                            mInf.edgeArray = new Edge[nte];
                        }

                        //データの読み込み
                        if (line == "[Data]")
                        {
                            for (long jj = 0; jj < nte; jj++)
                            {
                                sf.ReadText(ref line);
                                // Each line becomes a new Edge. Its own number from Num() is
                                // registered with AddKey, so later lookups by that number find
                                // array index jj.
                                mInf.edgeArray[jj] = new Edge();
                                mInf.edgeArray[jj].TopographicData(line, formatVersion);

                                long numofEdge = mInf.edgeArray[jj].Num();
                                mInf.AddKey(numofEdge);
                            }
                        }

                    }

                }
                catch (System.Exception ex)
                {
                    McLog.DebugOut(this.m_csSimTime, this.GetID(), this.GetType().ToString(), "SetProperty", "FileStreamError:" + mInf.m_s1file + " Line:" + line);
                    McLog.DebugOut(this.m_csSimTime, this.GetID(), this.GetType().ToString(), "SetProperty", "Message:" + ex.Message);
                    McLog.DebugOut(this.m_csSimTime, this.GetID(), this.GetType().ToString(), "SetProperty", "StackTrace:" + ex.StackTrace);
                    return false;
                }
                finally
                {
                    sf.Close();
                }
                sf = new HySFile(mInf.m_s2file);
                try
                {
                    if (sf.Open(HySFile.OPEN_MODE.READ_ONLY, HySFile.READ_WRITE_MODE.FUNDAMENTAL, HySFile.DIRECTORY_MODE.FULL_PATH) < 0)
                    {
                        throw new System.Exception("No File.");
                    }

                    while (true)
                    {
                        long c = sf.ReadText(ref line);

                        if (c == 0 || c == -1)
                        {
                            break;
                        }
                        if (line[0] == '#')
                        {
                            continue;
                        }

                        if (line == "[Data Format Name]")
                        {
                            sf.ReadText(ref line);
                            if (line == "KsEdgeFc Parameter Format")
                            {
                                //nothing
                            }
                            else
                            {
                                McLog.DebugOut(this.m_csSimTime, this.GetID(), this.GetType().ToString(), "SetProperty", "エッジパラメータﾌフォーマットが読み取れません");

                                return false;
                            }
                        }

                        //エッジ数の確認
                        if (line == "[Number of Total Edges]")
                        {
                            sf.ReadText(ref line);
                            nte = long.Parse(line);
                            if (nte <= 0)
                            {
                                McLog.DebugOut(this.m_csSimTime, this.GetID(), this.GetType().ToString(), "SetProperty", "エッジの数が不正です");
                                return false;
                            }
                        }

                        if (line == "[Data]")
                        {
                            for (long jj = 0; jj < nte; jj++)
                            {
                                sf.ReadText(ref line);
                                // A line holds 13 fields: edge number, eleven real parameters and
                                // an integer division count. Too few fields throws, which is
                                // caught below. Edges are found by number, so line order need not
                                // match the connection file.
                                string[] argstr = line.Split(new[] { ' ', ':' }, StringSplitOptions.RemoveEmptyEntries);
                                long num = long.Parse(argstr[0]);
                                double man = double.Parse(argstr[1]);
                                double m = double.Parse(argstr[2]);
                                double ka = double.Parse(argstr[3]);
                                double d = double.Parse(argstr[4]);
                                double da = double.Parse(argstr[5]);
                                double dm = double.Parse(argstr[6]);
                                double beta = double.Parse(argstr[7]);
                                double theta = double.Parse(argstr[8]);
                                double cmin = double.Parse(argstr[9]);
                                double qlevel = double.Parse(argstr[10]);
                                double eps = double.Parse(argstr[11]);
                                int ndiv = int.Parse(argstr[12]);

                                long index = mInf.GetKey(num);                   //key(num):番号;　key(index):配列
                                // The step length is passed as int seconds, so m_csDltTime must
                                // already be set.
                                mInf.edgeArray[index].ParametersInFlowModel(man, m, ka, d, da, dm, beta, theta, cmin, qlevel, eps, ndiv, (int)m_csDltTime.TotalSec());             //エッジパラメータ設定
                            }
                        }

                    }

                }
                catch (System.Exception ex)
                {
                    McLog.DebugOut(this.m_csSimTime, this.GetID(), this.GetType().ToString(), "SetProperty", "FileStreamError:" + mInf.m_s2file + " Line:" + line);
                    McLog.DebugOut(this.m_csSimTime, this.GetID(), this.GetType().ToString(), "SetProperty", "Message:" + ex.Message);
                    McLog.DebugOut(this.m_csSimTime, this.GetID(), this.GetType().ToString(), "SetProperty", "StackTrace:" + ex.StackTrace);
                    return false;
                }
                finally
                {
                    sf.Close();
                }

                // Runs only after both files are read, because an edge may reference an upstream
                // edge that appears later in the file, and every edge must exist before it is
                // linked.
                for (long jj = 0; jj < nte; jj++)      //上流エッジ情報読み
                {
                    int noue = mInf.edgeArray[jj].NumberOfUpperEdges();
                    for(int i=0;i<noue;i++)
                    {
                        // Only the absolute value of an upstream number is used for the lookup, so
                        // -15 and 15 both link edge 15.
                        long numb = Math.Abs(mInf.edgeArray[jj].UpperEdgeNumArray(i));

                        long index = mInf.GetKey(numb);  //数字から配列に変換
                        mInf.edgeArray[jj].RegisterUpperEdge(mInf.edgeArray[index]);
                    }
                }
                //流域の真面積と等価面積の比から各エッジに面積を配賦する(2，4はこの方法、3，5は実データ
                mInf.mSumArea = 0;
                // Formats 2 and 4 get each edge's area from DistributionRate and CalcUpperArea,
                // called in array order; formats 3 and 5 use the areas as read. Either way
                // mSumArea becomes the divisor for spSarea and spEvp.
                if ((formatVersion == 2)|| (formatVersion == 4))
                {
                    for (long jj = 0; jj < nte; jj++)
                    {
                        mInf.edgeArray[jj].DistributionRate();
                        //各エッジの上流合計分のエッジに対する面積を求める
                        mInf.edgeArray[jj].CalcUpperArea();
                        mInf.mSumArea += mInf.edgeArray[jj].Area();
                    }
                }
                else if ((formatVersion == 3) || (formatVersion == 5)) //面積データ入力版
                {
                    for (long jj = 0; jj < nte; jj++)
                    {
                        mInf.mSumArea += mInf.edgeArray[jj].Area();
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Online property changes are ignored and reported as success.
        /// </summary>
        public override bool SetOnlineProperty(McCellModelPropertyIF csCellMdlPropertyInfo)
        {
            return true;
        }
        #endregion
    }
}
