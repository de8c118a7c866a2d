#if INCLUDE_BIONEURO_CODE

using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using log4net;

using conf = TorreNia.LanveMex.common.config;
using info = TorreNia.LanveMex.methods.core;
using fact = TorreNia.LanveMex.methods.core.factory;
using ms = TorreNia.LanveMex.shell.physio.common.methods;
using set = TorreNia.LanveMex.shell.physio.common.settings;
using string_tools = TorreNia.LanveMex.common.verification;
using str = TorreNia.LanveMex.shell.physio.common.methods;

namespace TorreNia.LanveMex.shell.physio.common.methods
{
    /// <summary>
    /// –≤—ã–ø–æ–ª–Ω—è–µ—Ç —Ñ—É–Ω–∫—Ü–∏–∏ —Ä–µ–≥–∏—Å—Ç—Ä–∞—Ü–∏–∏/—Ö—Ä–∞–Ω–µ–Ω–∏—è/–≤—ã–±–æ—Ä–∞ –Ω–∞–±–æ—Ä–æ–≤ –º–µ—Ç–æ–¥–∏–∫
    /// </summary>
	public partial class MethodSetManager
	{
		private static readonly string m_RawMethodSetId = @"raw_method_set_4E21AFEF_4D40_449e_B540_0A8439E82016";

        #region ISP: –û–±–µ—Å–ø–µ—á–µ–Ω–∏–µ —Ä–∞–∑–¥–µ–ª—å–Ω–æ–≥–æ —Ö—Ä–∞–Ω–µ–Ω–∏—è –Ω–∞—Å—Ç—Ä–æ–µ–∫ –ø—Ä–æ–≥—Ä–∞–º–º–Ω–æ–≥–æ –∫–æ–º–ø–æ–Ω–µ–Ω—Ç–∞ –ø–æ–¥—Å–∏—Å—Ç–µ–º—ã –º–µ—Ç–æ–¥–∏–∫.

        public static event MethodSetsEventHandler MethodSetsChanged;
		public delegate void MethodSetsEventHandler();

        private static string m_ms_section = @"MethodSet";

        private static string m_standard_sets_file_path = System.IO.Path.Combine(conf::ConfigManager.GetMethodSetsFolder(), @"standard");
        private static string m_custom_sets_file_path   = System.IO.Path.Combine(conf::ConfigManager.GetMethodSetsFolder(), @"custom");

        public class MethodSetStructure
        {
            [XmlElement(@"Тип_набора")] public MethodSetType   m_type;
            [XmlElement(@"Название_набора")] public string          m_title;
            [XmlElement(@"Идентификатор_набора")] public string m_id;

            [XmlArray(@"Методики")] public string[]         m_method_ids;

            #region Constructors

            public MethodSetStructure()
            {
            }

            public MethodSetStructure(MethodSet ms)
            {
                this.m_type = ms.Type;
                this.m_id   = ms.set_id;

                this.m_title = ms.title;

                this.m_method_ids = new string[ms.Count];

                for (int i = 0; i < ms.Count; i++)
                {
                    this.m_method_ids[i] = ms[i].id;
                }
            }

            #endregion

        }

		#endregion

        private log4net.ILog log = log4net.LogManager.GetLogger(typeof(MethodSetManager));

		private fact::IMethodFactory m_MethodFactory;

		private static MethodSetManager instance = null;

		// –ù–∞–±–æ—Ä "–í—Å—è –¥–æ—Å—Ç—É–ø–Ω–∞—è –º–µ—Ç–æ–¥–∏–∫–∞"
		private MethodSet m_RawMethodSet;

		// –°—Ç–∞–Ω–¥–∞—Ä—Ç–Ω—ã–µ –Ω–∞–±–æ—Ä—ã ("–ö–ª–∏–Ω–∏—á–µ—Å–∫–∏–µ –∏ —Ñ–∏–∑–∏–æ–ª–æ–≥–∏—á–µ—Å–∫–∏–µ –º–µ—Ç–æ–¥–∏–∫–∏" –∏ –ø—Ä.)
		private MethodSet[] m_StandardMethodSets = new MethodSet[]{};

		// –ü–æ–∫–∞ –Ω–µ —Ä–µ–∞–ª–∏–∑–æ–≤–∞–Ω—ã
		private MethodSet[] m_CustomMethodSets = new MethodSet[]{};

		// –ö–æ–º–ø–ª–µ–∫—Å–Ω—ã–µ –º–µ—Ç–æ–¥–∏–∫–∏
		private MethodSet[] m_ComplexMethodSets = new MethodSet[]{};

		private MethodSettingsManager m_MethodSettingsMananger;

        #region ISP: Construction; Properties; Methods

        public MethodSetManager(fact::IMethodFactory MethodFactory)
		{
			m_MethodFactory = MethodFactory;
            m_MethodSettingsMananger = MethodSettingsManager.GetInstance();

            {
                log.Info(str::strings.InitializingMethods);

                this.m_RawMethodSet = this.GetMethodSetForInstalledMethods();

                log.Info(str::strings.InitializingComplexMethods);

                this.m_ComplexMethodSets = this.GetMethodSetsForComplexMethods();

                log.Info(str::strings.InitializingUserDefinedMethodSets);

                this.m_CustomMethodSets = this.LoadMethodSets(m_custom_sets_file_path);
            }

            this.LoadAllMethodSets();
		}

        public Context GetRawContextForMethod(string method_id)
        {
            Context ctx = null;

            int index = 0;

            foreach (info::MethodInfo mi in this.m_RawMethodSet)
            {
                if (mi.id == method_id)
                {
                    ctx = new Context(
                        this.m_RawMethodSet,
                        mi,
                        this.m_RawMethodSet.GetMethodInstanceIndex(mi),
                        String.Empty);

                    break;
                }

                index++;
            }

            if (ctx == null)
            {
                string msg = String.Format(
                    string_tools::StringsVerifier.ExceptionComment(@"Method id ""{0}"" not found in raw method set."),
                    method_id);
                return null;
            }

            return ctx;
        }
        

        public void LoadAllMethodSets()
        {
            log.Info(str::strings.LoadingSettingsForOrdinaryMethods);
            this.LoadMethodSetSettings(this.m_RawMethodSet);

            log.Info(str::strings.LoadingSettingsForComplexMethods);
            foreach (MethodSet ms in this.m_ComplexMethodSets)
            {
                this.LoadMethodSetSettings(ms);
            }

            log.Info(str::strings.LoadingSettingsForOrdinaryMethodsInUserDefinedSets);
            if (null != this.m_CustomMethodSets)
            {
                foreach (MethodSet ms in this.m_CustomMethodSets)
                {
                    this.LoadMethodSetSettings(ms);
                }
            }

            log.Info(str::strings.FinishedLoadingSettingsForMethods);
        }

        public void SaveAllMethodSets()
        {
            this.SaveMethodSetSettings(this.m_RawMethodSet);

            foreach (MethodSet ms in this.m_ComplexMethodSets)
            {
                this.SaveMethodSetSettings(ms);
            }

            this.SaveMethodSets(this.m_CustomMethodSets, m_custom_sets_file_path);

            foreach (MethodSet ms in this.m_CustomMethodSets)
            {
                this.SaveMethodSetSettings(ms);
            }

        }

        public void SaveMethodSetSettings(MethodSet ms)
        {
            Context ctx = null;

            if (ms.root_method_info != null)
            {
                ctx = new Context(
                         ms,
                         ms.root_method_info,
                         -1, // special case: -1 means root method instead of number
                         String.Empty);

                this.m_MethodSettingsMananger.SaveSettings(ctx, ms.root_method_info.m_Settings);
            }


            foreach (info::MethodInfo mi in ms)
            {
                ctx = new Context(
                    ms,
                    mi,
                    ms.GetMethodInstanceIndex(mi),
                    String.Empty);

                this.m_MethodSettingsMananger.SaveSettings(ctx, mi.m_Settings);
            }
        }

        public void LoadMethodSetSettings(MethodSet ms)
        {
            Context ctx = null;

            if (ms.root_method_info != null)
            {
                ctx = new Context(
                         ms,
                         ms.root_method_info,
                         -1, // special case: -1 means root method instead of number
                         String.Empty);

                this.m_MethodSettingsMananger.LoadSettings(ctx, ms.root_method_info.m_Settings);
            }

            foreach (info::MethodInfo mi in ms)
            {
                ctx = new Context(
                    ms,
                    mi,
                    ms.GetMethodInstanceIndex(mi),
                    String.Empty);

                this.m_MethodSettingsMananger.LoadSettings(ctx, mi.m_Settings);
            }
        }

        /// <summary>
        /// –≤–æ–∑–≤—Ä–∞—â–∞–µ—Ç –≤—Å–µ –¥–æ—Å—Ç—É–ø–Ω—ã–µ –º–µ—Ç–æ–¥–∏–∫–∏, –∏—Å–ø–æ–ª—å–∑—É–µ–º—ã–µ
        /// –ø—Ä–∏ —Ä–µ–≥–∏—Å—Ç—Ä–∞—Ü–∏–∏ –º–µ—Ç–æ–¥–∏–∫ –≤ ProcedureManager
        /// </summary>
        /// <returns></returns>
        public MethodSet[] GetAvailableMethodSets()
        {
            try
            {
                System.Collections.ArrayList msCollection = new ArrayList(1);

                msCollection.Add(this.m_RawMethodSet);
                msCollection.AddRange(m_ComplexMethodSets);
                msCollection.AddRange(m_CustomMethodSets);

                return (MethodSet[])msCollection.ToArray(typeof(MethodSet));
            }
            catch (Exception ex)
            {
                log.Error(ex);
            }
            return null;
        }

        #endregion

        #region ISP: SaveLoadInternal; *File saving/loading internal

        private void SaveMethodSets(MethodSet[] mscoll, string path)
        {
            foreach (MethodSet ms in mscoll)
            {
                // check for folder exists
                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }

                this.SaveMethodSet(new conf::FileContext(GetFileNameForMethodSet(ms)), ms);
            }
        }

        private string GetFileNameForMethodSet(MethodSet ms)
        {
            return System.IO.Path.Combine(m_custom_sets_file_path, ms.alias + @".xml");
        }

        private void RemoveMethodSets(MethodSet[] sets, string path)
        {
            if (!System.IO.Directory.Exists(path))
            {
                return;
            }

            foreach (MethodSet ms in sets)
            {
                this.RemoveMethodSet(new conf::FileContext(GetFileNameForMethodSet(ms)), ms);
            }
        }

        private MethodSet[] LoadMethodSets(string path)
        {
            if (!System.IO.Directory.Exists(path))
            {
                return new MethodSet[] { };
            }

            string[] files = System.IO.Directory.GetFiles(path);
            
            System.Collections.ArrayList ms_collection = new ArrayList();
            MethodSet ms;

            foreach (string file in files)
            {
                ms = this.LoadMethodSet(new conf::FileContext(file));

                if ((MethodSet)null != ms)
                {
                    ms_collection.Add(ms);
                }
            }
            
            return (MethodSet[])ms_collection.ToArray(typeof(MethodSet));
        }

        // –°—Ç–∞–Ω–¥–∞—Ä—Ç–Ω—ã–π –Ω–∞–±–æ—Ä –Ω–µ –∑–∞–≥—Ä—É–∂–∞–µ—Ç—Å—è
        private MethodSet LoadMethodSet(conf::Context ctx)
        {
            string path = ctx.Path;
            string section = m_ms_section;

            try
            {
                MethodSetStructure ms_str = (MethodSetStructure)conf::Config.configs[path].LoadObject(
                    section,
                    typeof(MethodSetStructure));

                MethodSet ms = new MethodSet(ms_str.m_type, ms_str.m_title);
                ms.set_id   = ms_str.m_id;

                info::MethodInfo[] all_methods = this.GetAvailableMethods();

                foreach (string id in ms_str.m_method_ids)
                {
                    foreach (info::MethodInfo mi in all_methods)
                    {
                        if (id.Equals(mi.id))
                        {
                            ms.Add(new info::MethodInfo(mi));
                        }
                    }
                }

                return ms;
            }
            catch (Exception ex)
            {
                log.Error(ex);
            }

            return null;
        }

        private void SaveMethodSet(conf::Context ctx, MethodSet ms)
        {
            string path = ctx.Path;

            MethodSetStructure ms_str = new MethodSetStructure(ms);


            string section = m_ms_section;

            try
            {
                conf::Config.configs[path].SaveObject(
                    ms_str,
                    section,
                    section);
            }
            catch (Exception ex)
            {
                log.Error(ex);
            }
        }

        private void RemoveMethodSet(conf::Context ctx, MethodSet ms)
        {
            string path = ctx.Path;

            string section = m_ms_section;

            conf::Config.configs[path].Clear();
        }

        #endregion

        #region ISP: Register*

        /// <summary>
        /// Builds and registers method sets according to passed domain.
        /// Build operation is required because IMethodSetProvider implementations
        /// must 'know nothing' about the presentation layer that converts
        /// physio method info object to procedure step domain objects.
        /// </summary>
        /// <param name="msCollection"></param>
        public void RegisterMethodSets(System.Collections.ICollection msCollection)
        {
            // #1
            System.Collections.ArrayList NewMethodSetsArrayList = new ArrayList(msCollection);
            System.Collections.ArrayList SetItemsToBeRemoved = new ArrayList();

            foreach (MethodSet ms in this.m_CustomMethodSets)
            {
                if (!NewMethodSetsArrayList.Contains(ms))
                {
                    SetItemsToBeRemoved.Add(ms);
                }
            }
            this.RemoveMethodSets((MethodSet[])(SetItemsToBeRemoved.ToArray(typeof(MethodSet))), m_custom_sets_file_path);

            this.m_CustomMethodSets = (MethodSet[])(new ArrayList(msCollection).ToArray(typeof(MethodSet)));

            this.SaveMethodSets(this.m_CustomMethodSets, m_custom_sets_file_path);

            // #2
            UpdateMethodSet();
        }

        private void UpdateMethodSet()
        {
            if (null != MethodSetsChanged)
            {
                MethodSetsChanged();
            }
        }
        #endregion

        #region ISP: Getters* and etc.

        private MethodSet[] GetCustomMethodSets()
        {
            MethodSet[] msCollection = new MethodSet[] { };

            return msCollection;
        }

        internal void RemoveAllMethodSets()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        internal void AddMethodSet(MethodSet ms1)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// –ü–æ–ª—É—á–∏—Ç—å –≤—Å–µ –¥–æ—Å—Ç—É–ø–Ω—ã–µ –Ω–∞–ø—Ä–∞–≤–ª–µ–Ω–∏—è —Ä–µ–≥–∏—Å—Ç—Ä–∞—Ü–∏–∏ –≤ main –æ–∫–Ω–µ
        /// –¥–ª—è —Ä–∞–±–æ—Ç—ã —Å –∏—Å—Å–ª–µ–¥–æ–≤–∞–Ω–∏—è–º–∏ –ø–æ –≤—ã–±—Ä–∞–Ω–Ω–æ–π –º–µ—Ç–æ–¥–∏–∫–µ
        /// </summary>
        /// <returns></returns>
        private info::MethodInfo[] GetAvailableMethods()
        {
            System.Collections.ICollection coll = m_MethodFactory.GetAvailableMethods();

            info::MethodInfo[] res = new info::MethodInfo[coll.Count];

            int i = 0;
            foreach (info::MethodInfo m in coll)
            {
                res[i++] = new info::MethodInfo(m);
            }

            return res;
        }

        /// <summary>
        /// –ü–æ–ª—É—á–∏—Ç—å –æ–±—ä–µ–∫—Ç –≤–∞—Ä–∏–∞–Ω—Ç–∞ –ø—Ä–æ–≤–µ–¥–µ–Ω–∏—è –º–µ—Ç–æ–¥–∏–∫–∏ –ø–æ –µ–µ id
        /// </summary>
        /// <param name="method_id"></param>
        /// <returns></returns>
        private info::MethodInfo GetMethodInfo(string method_id)
        {
            info::IMethodInfo imi = m_MethodFactory.GetMethodInfo(method_id);
            return imi != null ? new info::MethodInfo(imi) : null;
        }
        /// <summary>
        /// –ü–æ–ª—É—á–∏—Ç—å –Ω–∞–±–æ—Ä –º–µ—Ç–æ–¥–∏–∫, —Å–æ–¥–µ—Ä–∂–∞—â–∏–π –≤—Å–µ —Ä–µ–≥–∏—Å—Ç—Ä–∏—Ä—É–µ–º—ã–µ –ø—Ä–æ–≥—Ä–∞–º–º—ã –æ–±—Ä–∞–±–æ—Ç–∫–∏
        /// </summary>
        /// <returns></returns>
        private MethodSet GetMethodSetForInstalledMethods()
        {
            string name	= str::strings.raw_method_set_name;
            string alias    = str::strings.raw_method_set_alias;
            string comment  = str::strings.raw_method_set_comment;

            MethodSet ms = new MethodSet(MethodSetType.Raw, name);
            ms.comment = comment;
            ms.alias     = alias;

            ms.set_id = m_RawMethodSetId;

            info::MethodInfo[] available_methods = this.GetAvailableMethods();

            info::MethodInfo m;
            foreach (info::MethodInfo mi in available_methods)
            {
                // make instance copy
                m = new info::MethodInfo(mi);

                m.AssertValid();

                if (!m.IsComplex)
                {
                    ms.Add(m);
                }
            }

            return ms;
        }

        #endregion

    } //class
}
#endif
