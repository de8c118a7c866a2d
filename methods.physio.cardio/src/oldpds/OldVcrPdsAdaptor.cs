/*
 * Converts an old-format grouped block set from a cardio recording into the three objects the
 * newer method stores: test info, test results and per-patient physio data. Convert builds the
 * physio data first, because that step yields the ids of the last two markers, and
 * CreateTestResults needs those ids to bound its single stimulus. Only photoplethysmogram channel
 * blocks are kept, and they are joined into one channel with a marker after each block. The first
 * patient block is read twice: once for the test info and once to tag the physio data with the
 * same patient id.
 */
using System;
using System.Collections.Generic;
using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.methods.core;
using TorreNia.LanveMex.methods.core.data;
using TorreNia.LanveMex.methods.core.test;
using TorreNia.LanveMex.methods.core.oldpds;
using TorreNia.LanveMex.common.io;
using TorreNia.LanveMex.methods.physio.cardio.settings;
using TorreNia.LanveMex.methods.physio.cardio.test;
using TorreNia.LanveMex.device.hardware.rb_16;
using TorreNia.LanveMex.monitor;
using TorreNia.LanveMex.device.hardware.channels;
using TorreNia.LanveMex.methods.core.presentation.script;
using TestInfo = TorreNia.LanveMex.methods.core.data.TestInfo;
using Stimulus = TorreNia.LanveMex.methods.physio.cardio.test.Stimulus;
using Reaction = TorreNia.LanveMex.methods.physio.cardio.test.Reaction;

namespace TorreNia.LanveMex.methods.physio.cardio.oldpds
{
    public class OldVcrPdsAdaptor : IOldPdsMethodAdaptor
    {
        /// <summary>
        /// Created once per adaptor; only its Title and Alias are read, to label the converted test
        /// info.
        /// </summary>
        private IMethodInfo mi = methodfactory.Method_Base.DoGetMethodInfo();
        #region IOldPdsMethodAdaptor Members

        /// <summary>
        /// Returns exactly three items in a fixed order: the TestInfo, the TestResults, then a
        /// one-element PatientPhysioData array.
        /// </summary>
        public List<object> Convert(GroupedBlocks OldPdsBlocks)
        {
            List<object> BlocksList = new List<object>();

            // ******  Создание основных объектов данных для обработки *******
            long PhysioDataBeginTimeMarker = 0;
            long PhysioDataEndTimeMarker = 0;
            // Must run before CreateTestResults, because the out values are the marker ids that it
            // stores as the stimulus start and end.
            PatientPhysioData[] PhysioData = CreatePhysioData(OldPdsBlocks, out PhysioDataBeginTimeMarker, out PhysioDataEndTimeMarker);
            TestInfo TestInfo = CreateTestInfo(OldPdsBlocks);
            TestResults TestResult = CreateTestResults(OldPdsBlocks, PhysioDataBeginTimeMarker, PhysioDataEndTimeMarker);
            // ****************************************************************

            // ******  Формирование списка элементов для добавления в таблицу *******
            BlocksList.Add(TestInfo);
            BlocksList.Add(TestResult);
            BlocksList.Add(PhysioData);
            // ************************************************************************

            return BlocksList;
        }

        #endregion

        // -------------------------------------------------------------
        // ---------------- TestInfo, TestResults, PhysioData  ---------
        // -------------------------------------------------------------
        #region Объекты данных для методики

        private TestInfo CreateTestInfo(GroupedBlocks OldPdsBlocks)
        {
            TestInfo TestInfo = new TestInfo();

            // Теперь нужно получить однозначно эти блоки
            TorreNia.LanveMex.methods.core.oldpds.TestInfo OldTestInfo = (TorreNia.LanveMex.methods.core.oldpds.TestInfo)
                         OldPdsBlocks[typeof(TorreNia.LanveMex.methods.core.oldpds.TestInfo)][0];
            // Only the first old TestInfo and the first PatientBlock are read, and any further
            // blocks of those types are ignored.
            TorreNia.LanveMex.methods.core.oldpds.PatientBlock OldPatientBlock = (TorreNia.LanveMex.methods.core.oldpds.PatientBlock)
                         OldPdsBlocks[typeof(TorreNia.LanveMex.methods.core.oldpds.PatientBlock)][0];

            TestInfo.StartTime = OldTestInfo.StartTime;
            TestInfo.FinishTime = OldTestInfo.FinishTime;
            // Only the method id is mapped from the old block, while the title and alias come from
            // the method info field.
            TestInfo.MethodId = OldMethodIdsConverter.NewIdFromOldId(OldTestInfo.OldMethodId);  
            TestInfo.MethodTitle = mi.Title;
            // The patient built after this line has no stored birth date, so it is estimated as
            // StartTime minus (365.25 × Age + 2) days, truncated to whole days. For example, Age
            // 41 gives 14977.25 and then 14977 days earlier. Department and Position get zero for
            // their other numeric arguments.
            TestInfo.MethodAlias = mi.Alias;

            //  1. Конструируем объект Patients
            TestInfo.Patients = new Patient[]
            {
                new Patient(
                            OldPatientBlock.id,     
                            OldPatientBlock.Name,
                            OldPatientBlock.Sex, 
                            TestInfo.StartTime.Add(new TimeSpan((int)(-(365.25*OldPatientBlock.Age + 2.0)), 0, 0, 0)),     // BirthDay
                            new Department(
                                            OldPatientBlock.Division, 
                                            0, 
                                            0), 
                            new Position(
                                            OldPatientBlock.Position, 
                                            0))
            };

            return TestInfo;
        }

        /// <summary>
        /// Builds one atom whose stimulus spans the two marker ids from CreatePhysioData and whose
        /// reaction is left empty, with the test marked as time-limited.
        /// </summary>
        private TestResults CreateTestResults(
           GroupedBlocks OldPdsBlocks,
           long begin_mark,
           long end_mark)
        {
            // ***  Создадим список всех атомов объекта TestResults  ***
            TorreNia.LanveMex.methods.core.oldpds.TestInfo OldTestInfo = (TorreNia.LanveMex.methods.core.oldpds.TestInfo)OldPdsBlocks[typeof(TorreNia.LanveMex.methods.core.oldpds.TestInfo)][0];

            TestResults ArrTestResults = new TestResults();
            TestSettings VcrTestConfig = new TestSettings();
            // Продолжительность теста устанавливается по времени
            VcrTestConfig.m_TestDurationLimitType = TestSettings.TestDurationLimitType.TimeLimit;
            TimeSpan tsTestDuration = OldTestInfo.FinishTime - OldTestInfo.StartTime;
            // Truncated to whole seconds, so a run of 5 min 30.7 s stores 330.
            VcrTestConfig.m_StimulTimeLimit = (int)tsTestDuration.TotalSeconds;


            //  2. Стимулы
            Stimulus stimul = new Stimulus();
            stimul.PhSyncBegin = begin_mark;
            stimul.PhSyncEnd = end_mark;

            //  3. Реакция
            Reaction react = new Reaction();

            //  4. Конструируем тестовые данные методики
            ArrTestResults.Atoms = new IAtom[]
            {
                new Atom(stimul, react)
            };

            ArrTestResults.Settings = VcrTestConfig;

            return ArrTestResults;
        }

        /// <summary>
        /// Keeps, in their original order, the blocks whose ChannelTypeName exactly equals the
        /// photoplethysmogram type name. Every block is cast first, so a block of another type
        /// throws InvalidCastException.
        /// </summary>
        private List<ChannelData> GetPPGBlocksOnly(List<Block> channel_data_list)
        {
            List<ChannelData> res_list = new List<ChannelData>();

            foreach (Block channel_data in channel_data_list)
            {
                ChannelData ppg_channel = (ChannelData)channel_data;
                if (ppg_channel.ChannelTypeName == "Фотоплетизмограмма")
                {
                    res_list.Add(ppg_channel);
                }
            }

            return res_list;
        }

        /// <summary>
        /// Joins all PPG blocks into one channel named OldPpgChannel, registered with the rb_16
        /// Device type and the IPPGChannel type. Sampling frequency and word size come from the
        /// first PPG block only. With no PPG block, indexing the empty list throws.
        /// </summary>
        private PatientPhysioData[] CreatePhysioData(GroupedBlocks OldPdsBlocks, out long begin_mark, out long end_mark)
        {
            List<Block> channel_data_list = OldPdsBlocks[typeof(TorreNia.LanveMex.methods.core.oldpds.ChannelData)];
            // Отберем только блоки, относящиеся к каналам ФПГ
            List<ChannelData> ppg_channel_data_list = GetPPGBlocksOnly(channel_data_list);

            ChannelData ppg_channel = ppg_channel_data_list[0];

            PhysioData physio_data = new PhysioData();
            string channel_name = "OldPpgChannel";
            physio_data.AddChannelData(channel_name,
                typeof(TorreNia.LanveMex.device.hardware.rb_16.Device).FullName,
                ppg_channel.SamplingFrequency,
                ppg_channel.WordSize, 
                typeof(IPPGChannel).FullName);

            PhysioData.ChannelData cd = physio_data.GetChannelData(channel_name);

            List<PhysioData.Marker> markers = new List<PhysioData.Marker>();

            // Первую отметку добавляем искусственно
            // Первая метка соответствует первому значению сигнала - нулевому значению
            cd.AddData(new int[] { ppg_channel.Data[0] }, (long)(((double)0 / ppg_channel.SamplingFrequency) * 1000.0 * 1000.0));
            markers.Add(physio_data.CreateMarker());

            foreach (ChannelData cd_old in ppg_channel_data_list)
            {
                // Each timestamp is in microseconds. It is the count
                // of samples already stored divided by the frequency. For example, 1001 samples at
                // 100 Hz gives 10 010 000 µs.
                long current_time_us = (long)((double)cd.GetData().Length / ppg_channel.SamplingFrequency * 1000.0 * 1000.0);
                cd.AddData(cd_old.Data, current_time_us);

                // После каждого блока данных добавляется новая отметка
                PhysioData.Marker marker = physio_data.CreateMarker();
                // One marker per block plus the seed marker gives N + 1 markers for N blocks, so
                // at least two exist below.
                markers.Add(marker);
            }

            // Начальная и конечная отметки - две последние созданные отметки
            begin_mark = markers[markers.Count - 2].m_id;
            // The begin marker was created just before the last block was added, so the range
            // covers only the last PPG block. With a single block, the range starts at the seed
            // marker.
            end_mark = markers[markers.Count - 1].m_id;
            // *************************************************************

            TorreNia.LanveMex.methods.core.oldpds.PatientBlock OldPatientBlock = (TorreNia.LanveMex.methods.core.oldpds.PatientBlock)
                         OldPdsBlocks[typeof(TorreNia.LanveMex.methods.core.oldpds.PatientBlock)][0];

            PatientPhysioData ppd = new PatientPhysioData();
            // This is the same patient id as in TestInfo, which ties the physio data to that
            // patient.
            ppd.patient_id = OldPatientBlock.id;
            ppd.physio_data = physio_data;

            PatientPhysioData[] PhysioDataArr = new PatientPhysioData[] { ppd };

            return PhysioDataArr;
        }
        #endregion

    }
}
