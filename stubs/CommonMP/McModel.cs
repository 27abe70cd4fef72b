// Stand-in for the CommonMP platform (HYMCO model and factory bases): not the real product, only what the plug-ins
// call, and the calls by which the host drives one model element.
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYSSOP.Interface.HSData;
using CommonMP.HYMCO.Interface.Data;

namespace CommonMP.HYMCO.Interface.Model
{
    /// <summary>A calculation model, made by a factory.</summary>
    public abstract class McCalModel
    {
    }

    /// <summary>Base of a model element that the host steps through time.</summary>
    public abstract class McForecastModelBase : McCalModel
    {
        protected McCalInfo m_csCalInfo;
        protected HySTime m_csSimTime = new HySTime(0);
        protected HySTime m_csDltTime = new HySTime(0);
        private HySID m_csID = new HySID("");

        public HySID GetID() { return m_csID; }
        public HySTime GetDeltaTime() { return m_csDltTime; }

        protected abstract bool ReceiveConnectionCheck(ref McStructErrorInfo csErrorInf, long lInputDataNum, McReceiveCellDataIF[] csInputCellData);
        protected abstract bool SendConnectionCheck(ref McStructErrorInfo csErrorInf, long lOutputDataNum, McSendCellDataIF[] csOutputCellData);
        protected abstract bool Initialize(ref McPropertyInfoRoot csInitialData, long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData);
        protected abstract bool OnlineInitialize(ref McPropertyInfoRoot csInitialData, long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData);
        protected abstract long Calculate(long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData);
        protected abstract long DataFusion(long lOutputDataNum, ref McSendCellDataIF[] csOutputCellData);
        public abstract bool SetProperty(McCellModelPropertyIF csCellMdlPropertyInfo);
        public abstract bool SetOnlineProperty(McCellModelPropertyIF csCellMdlPropertyInfo);

        //-------------------------------------------------------------------
        // The host's calls, in its order: SetCalInfo, SetID, SetSimulationTime, SetProperty,
        // CheckConnection, InitializeModel, then CalculateStep for each step.

        public void SetCalInfo(McCalInfo csCalInfo) { m_csCalInfo = csCalInfo; }
        public void SetID(HySID csID) { m_csID = csID; }
        public void SetSimulationTime(HySTime csStartTime) { m_csSimTime.SetTime(csStartTime); }

        /// <summary>Runs both connection checks.</summary>
        /// <returns>false when either finds an error</returns>
        public bool CheckConnection(ref McStructErrorInfo csErrorInf, McReceiveCellDataIF[] csInputCellData, McSendCellDataIF[] csOutputCellData)
        {
            bool bReceive = ReceiveConnectionCheck(ref csErrorInf, csInputCellData.Length, csInputCellData);
            bool bSend = SendConnectionCheck(ref csErrorInf, csOutputCellData.Length, csOutputCellData);
            return bReceive && bSend;
        }

        public bool InitializeModel(McPropertyInfoRoot csInitialData, McReceiveCellDataIF[] csInputCellData)
        {
            return Initialize(ref csInitialData, csInputCellData.Length, ref csInputCellData);
        }

        /// <summary>One step: Calculate, the simulation time advanced by the step time, then DataFusion.</summary>
        public void CalculateStep(McReceiveCellDataIF[] csInputCellData, McSendCellDataIF[] csOutputCellData)
        {
            Calculate(csInputCellData.Length, ref csInputCellData);
            m_csSimTime = m_csSimTime + m_csDltTime;
            DataFusion(csOutputCellData.Length, ref csOutputCellData);
        }
    }

    /// <summary>A plug-in's factory of models, their cal info, property and initial info.</summary>
    public interface McModelFactory
    {
        HySIdentifier GetFactoryID();
        McCalModel CreateCalModel(HySObjectKind csModelKind);
        McCalInfo CreateCalInfo(HySObjectKind csModelKind);
        McCellModelPropertyIF CreateModelProperty(HySID csLibraryID, HySObjectKind csModelKind);
        McPropertyInfoRoot CreateModelInitialInfo(HySID csLibraryID, HySObjectKind csModelKind);
        HySDataLinkedList GetCalModelInfoList();
    }

    public abstract class McBasicModelFactoryBase : McModelFactory
    {
        protected HySDataLinkedList m_csCalModelInforList = new HySDataLinkedList();

        public abstract HySID CreateFactoryID();
        public abstract McCalModel CreateCalModel(HySObjectKind csModelKind);
        public abstract McCalInfo CreateCalInfo(HySObjectKind csModelKind);
        public abstract McCellModelPropertyIF CreateModelProperty(HySID csLibraryID, HySObjectKind csModelKind);
        public abstract McPropertyInfoRoot CreateModelInitialInfo(HySID csLibraryID, HySObjectKind csModelKind);
        public abstract HySDataLinkedList GetCalModelInfoList();

        public HySIdentifier GetFactoryID() { return CreateFactoryID(); }
        public bool EqualFactory(HySID csLibraryID) { return CreateFactoryID().Equals(csLibraryID); }
    }
}

namespace CommonMP.HYMCO._SYSTEM_
{
    using CommonMP.HYMCO.Interface.Model;

    /// <summary>What each plug-in implements as HYMCO_MODEL_FACTORY_CREATOR_IMPLE: its start.</summary>
    public interface HYMCO_MODEL_FACTORY_CREATOR
    {
        McModelFactory CreateFactory();
    }
}
