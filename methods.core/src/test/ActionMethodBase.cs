/*
 * Runs one reaction-time trial on a Windows Forms control as a state machine driven by the owner's
 * key events and three Forms timers: a pre-stimulus delay, an optional response window and a
 * post-stimulus delay. RunTest starts the trial, after a background thread sees the ready key held
 * down if UseReadyKey is set. The stimulus is drawn and cleared through caller-supplied delegates,
 * and key presses classify the reaction and record time stamps. The post-stimulus tick raises
 * TakeReaction with the accumulated ReactionInfo, after which the state returns to WaitNewStimul
 * and timers, thread and stimulus are reset. Consecutive errors are counted, and reaching
 * ThresholdError raises MuchError.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using TorreNia.LanveMex.common.verification;
using log4net;

namespace TorreNia.LanveMex.methods.core.test 
{
	public class ActionMethodBase : IDisposable 
	{
		public enum ActionTestState
		{
			WaitNewStimul,
			Ready,
			PreStimulusDelay,
			StimulusOnScreen,
			TakeReaction,
			WaitReadyKey,
			PostStimulusDelay,
			Finish
		}
		
		public enum KeyState
		{
			Up,
			Down
		}

		public enum ReactionType 
		{
			NoReaction,

			/// <summary>
			/// Произошло нормальное срабатывание.
			/// </summary>
			Normal,

			/// <summary>
			/// Сработала кнопка, которая отличается от условленной.
			/// Это ошибка.
			/// </summary>
			WrongKey,

			/// <summary>
			/// Пациент нажал до появления стимула.
			/// Для коррекции данных необходимо сдвинуть предстимульну задержку.
			/// </summary>
			Premature,

			/// <summary>
			/// Пациент, не успел нажать на кнопку.
			/// </summary>
			Missed,

			/// <summary>
			/// Срабатывания совершены в неподходящие состояния тестирования. 
			/// </summary>
			LogicError,

			/// <summary>Превышено макс. кол-во ожиданий реакции.</summary>
			TimeOut,
			
			/// <summary>Тестирование было отменено.</summary>
			Cancelled
		}
		
		/// <summary>
		/// Millisecond timings of one trial. With the ready key, CorticalTime runs from stimulus
		/// onset to ready-key release, MotorTime from that release to the reaction press,
		/// ReactionTime from onset to the press, and ReadyTime from the press to the next ready-key
		/// press. As a struct it reaches handlers as a copy.
		/// </summary>
		public struct ReactionInfo
		{
			public ReactionType Type;
			public int MotorTime;
			public int ReactionTime;
			public int CorticalTime;
			public int ReadyTime;

		    /// <summary>
		    /// Yields an all-zero value whose Type is NoReaction; it seeds the Reaction field.
		    /// </summary>
		    public static ReactionInfo NoReaction
		    {
		        get
		        {
                    var ri = new ReactionInfo();
                    ri.CorticalTime = 0;
                    ri.MotorTime = 0;
                    ri.ReactionTime = 0;
                    ri.ReadyTime = 0;
                    ri.Type = ReactionType.NoReaction;
		            return ri;
		        }
		    }
		};
		
		// состояние
		public ActionTestState CurrentState;
		
		// пропуск ошибачных нажатий, когда пользователь заранее жмет на кнопку
		public bool SkipWrongReactionKey;
		
		// если UseReadyKey = true, то пациент обязан нажать кнопку ReadyKey прежде.
		// если false, то UseReadyKey и ReadyKey игнорируется.
		public bool UseReadyKey;
		
		// время до следующего стимула
		public int PreStimulusDelay;
		
		// время после стимула (до запуска таймера окончательного закрытия)
		public int PostStimulusDelay;
		
		// время, отводимое на реакцию пациента.
		public int OnStimulusDelay;
		
		// кнопка "Я готов"
		private Keys m_ReadyKey;

		public virtual Keys ReadyKey 
		{
			get
			{
				return m_ReadyKey;
			}
			set
			{
				m_ReadyKey = value;
			}
		}

		// кнопка реакции
		private Keys m_ReactionKey;

		public virtual Keys ReactionKey
		{
			get
			{
				return m_ReactionKey;
			}

			set
			{
				m_ReactionKey = value;
                log.DebugFormat(StringsVerifier.LoggedDebugString("'{0}' was set as ReactionKey"), m_ReactionKey); 
			}
		}
		
		// valid keys
		public Keys[] AllowedKeys;
		
		// Таймеры
		// предстумульная задержка
		private ExTimer tPreStimulusTimer;
		// постстумульная задержка
		private ExTimer tPostStimulusTimer;
		// задержка вывода стимула
		private ExTimer tOnStimulusTimer;
		
		/// <summary>
		/// Time stamps from GetTickCount: m_CorticalTime is set at onset, m_MotorTime at onset and
		/// again at ready-key release, and m_ReadyTime at the reaction press.
		/// </summary>
		private int m_CorticalTime;
		private int m_MotorTime;
		private int m_ReadyTime;
		
		private Control m_OwnerForm;
		
		// текущее количество ошибок подряд
		private int SeriesErrorCount;
		
		// сокращенное обращение к 
		private int GetTickCount
		{
			get
			{
				// The int cast keeps only the low 32 bits of the millisecond count, so a single
				// reading means nothing; the code only stores readings or subtracts two of them.
				return (int) (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond);
			}
		}
		
		// убиваем все таймеры
		private void KillAllTimers()
		{
			// Stops, disposes and nulls each timer so no earlier timer ticks again; most
			// transitions call this before starting the next timer.
			if(tPreStimulusTimer != null)
			{
				tPreStimulusTimer.Stop();
				tPreStimulusTimer.Dispose();
				tPreStimulusTimer = null;
			}
			if(tPostStimulusTimer != null)
			{
				tPostStimulusTimer.Stop();
				tPostStimulusTimer.Dispose();
				tPostStimulusTimer = null;
			}
			if(tOnStimulusTimer != null)
			{
				tOnStimulusTimer.Stop();
				tOnStimulusTimer.Dispose();
				tOnStimulusTimer = null;
			}
		}
		
        public delegate void ReactionDelegate(object sender, ReactionInfo reaction);

		/// <summary>
		/// Filled in separate steps (ready-key release, reaction press, ready press) and passed
		/// whole to TakeReaction when the trial ends.
		/// </summary>
		private ReactionInfo Reaction = ReactionInfo.NoReaction;

		private ReactionDelegate takeReactionHandler;
		/// <summary>
		/// Add and remove lock on this instance, so subscriptions from several threads do not lose
		/// updates.
		/// </summary>
		public event ReactionDelegate TakeReaction
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{
				takeReactionHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				takeReactionHandler -= value;
			}
		}
		
		protected virtual void OnTakeReaction(object sender, ReactionInfo reaction)
		{
			if(takeReactionHandler != null)
			{
				takeReactionHandler(sender, reaction);
			}

			// Handlers run first and still see the stimulus drawn; afterwards the trial is reset
			// so RunTest can start the next one.
			CurrentState = ActionTestState.WaitNewStimul;
			ResetStimulus();
		}

		private EventHandler muchErrorHandler;
		public event EventHandler MuchError 
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				muchErrorHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				muchErrorHandler -= value;
			}
		}

		protected virtual void OnMuchError()
		{
			// Resetting before notifying means the next MuchError needs another ThresholdError
			// consecutive errors.
			SeriesErrorCount = 0;
			if(muchErrorHandler != null)
			{
				muchErrorHandler(this, new EventArgs());
			}
		}

		/// <summary>
		/// Compared for equality right after an increment from zero, so the first check sees 1 and
		/// a value of 0 or less is never reached.
		/// </summary>
		public int ThresholdError;
	
		private System.Drawing.Graphics GraphicsContext;
		
		/// <summary>
		/// True between DrawStimulus and ClearStimulus, so clearing twice calls ClearStimulusMethod
		/// once.
		/// </summary>
		protected bool StimulusOnScreen;
		
		/// <summary>
		/// Started by RunTest when UseReadyKey is set; ResetStimulus and Dispose abort it if it is
		/// still running.
		/// </summary>
		private Thread tdWaitReadyKey;

	    private ILog log = LogManager.GetLogger(typeof(ActionMethodBase));

		/// <summary>
		/// Method pointer to method, which repaints stimulus
		/// </summary>
		public dDrawStimulus DrawStimulusMethod;
		
		public delegate void dDrawStimulus(System.Drawing.Graphics g);
		/// <summary>
		/// Method pointer to method, which clears stimulus
		/// </summary>
		public dClearStimulus ClearStimulusMethod;
		
		public delegate void dClearStimulus(System.Drawing.Graphics g);

        /// <summary>
        /// Конструктор. Должен быть переписан для каждой школы (или для каждого алгоритма).
        /// </summary>
        /// <param name="owner">Контрол-владелец.</param>
		public ActionMethodBase(Control owner, Graphics GraphicsContext)
		{
            m_OwnerForm = owner;
			this.GraphicsContext = GraphicsContext;
			//Attaching events
			owner.KeyDown += new KeyEventHandler(owner_KeyDown);
			owner.KeyUp += new KeyEventHandler(owner_KeyUp);
			owner.KeyPress += new KeyPressEventHandler(owner_KeyPress);
			owner.LostFocus += new EventHandler(owner_LostFocus);

		}
		
		/// <summary>
		/// Both delegates are required; BeginStimulus throws when either is missing.
		/// </summary>
		private bool CheckParam()
		{
			if(DrawStimulusMethod == null || ClearStimulusMethod == null)
			{
				return false;
			}
			return true;
		}


		/// <summary>
		/// With UseReadyKey this returns at once, and the stimulus sequence begins only after the
		/// ready key is seen held down.
		/// </summary>
		public void RunTest()
		{
			KillAllTimers();
			// Discards a ready-key press from the previous trial, so the wait thread needs a new
			// KeyDown.
			ReadyKeyState = KeyState.Up;

			if(UseReadyKey)
			{
				tdWaitReadyKey = new Thread(new ThreadStart(WaitReadyKey));
				tdWaitReadyKey.Name = "Wait ready key thread";
				tdWaitReadyKey.Start();
				return;
			}
			BeginStimulus();
		}

	    private delegate void InvokeVoid();

		/// <summary>
		/// Spins without sleeping until the UI thread's KeyDown handler sets ReadyKeyState, then
		/// runs BeginStimulus on the owner's thread through Invoke, because Forms timers tick on
		/// the thread that created them.
		/// </summary>
		private void WaitReadyKey()
		{
			do
			{
			}
			while(ReadyKeyState != KeyState.Down);

            m_OwnerForm.Invoke(new InvokeVoid(BeginStimulus));
		}

		private void BeginStimulus()
		{
			if(!CheckParam())
			{
				log.Warn("The drawing or cleaning off method is not defined", new NullReferenceException());
				throw new NullReferenceException();
			}

			CurrentState = ActionTestState.WaitNewStimul;
            // A zero or negative PreStimulusDelay makes ExTimer tick inside Start, so the stimulus
            // is drawn before BeginStimulus returns.
            tPreStimulusTimer = new ExTimer();
			tPreStimulusTimer.Interval = PreStimulusDelay;
			tPreStimulusTimer.Tick += new EventHandler(tPreStimulusTimer_Tick);
			tPreStimulusTimer.Start();
		}

		protected virtual void ClearStimulus()
		{
			if(StimulusOnScreen)
			{
				StimulusOnScreen = false;
				if(ClearStimulusMethod != null)
					ClearStimulusMethod(GraphicsContext);
			}
		}
		
		protected virtual void DrawStimulus()
		{
			if(DrawStimulusMethod != null)
				DrawStimulusMethod(GraphicsContext);
			StimulusOnScreen = true;
			
		}
		
		/// <summary>
		/// A press while the stimulus is shown and the ready key is released or unused is Normal.
		/// Example: onset at 1000, ready release at 1250 and press at 1400 give CorticalTime 250,
		/// MotorTime 150 and ReactionTime 400. Any other press counts toward the error series.
		/// </summary>
		private void ProcessReactionKeyDown()
		{
            log.Debug("Entering ProcessReactionKeyDown");

            KillAllTimers();
			int CorticalTime = GetTickCount;
			// можем принимать срабатывания тольк, когда пациент ГОТОВ -- экран не НУЛЬ
			if(CurrentState == ActionTestState.StimulusOnScreen)
			{
				// Pressing the reaction key while the ready key is still held counts as an error,
				// not a reaction.
				if(!UseReadyKey || ReadyKeyState != KeyState.Down)
				// нормальная реакция, когда нажати не зафиксировано с помощью клавиши ReadyKey
				{
					// Without the ready key there is no release time, so MotorTime is 0.
					Reaction.MotorTime = UseReadyKey ? (CorticalTime - m_MotorTime) : 0;
					Reaction.ReactionTime = CorticalTime - m_CorticalTime;
					Reaction.Type = ReactionType.Normal;

					// сбрасываем код ошибок
					SeriesErrorCount = 0;
				}
				else
				// считаем, что это ошибка
				{
					if(++SeriesErrorCount == ThresholdError)
					{
						OnMuchError();
					}
					StateLogicalError();
				}
			}
			else
			{
				if(++SeriesErrorCount == ThresholdError)
				{
					OnMuchError();
				}
				// A press before onset is Premature; a press after the response window has closed
				// is Missed.
				if(CurrentState == ActionTestState.PreStimulusDelay || 
					CurrentState == ActionTestState.Ready ||
					CurrentState == ActionTestState.WaitNewStimul)
				{
					Reaction.Type = ReactionType.Premature;
				}
				else if(CurrentState == ActionTestState.PostStimulusDelay || 
					CurrentState == ActionTestState.Finish)
				{
					Reaction.Type = ReactionType.Missed;
				}
				else
				{
					// некорректное состояние
					StateLogicalError();
				}
			}
			// The press time is the base for ReadyTime. Without the ready key the post-stimulus
			// delay starts straight away; otherwise ProcessReadyKeyDown starts it.
			m_ReadyTime = GetTickCount;
			CurrentState = ActionTestState.WaitReadyKey;
			
			ClearStimulus();

			if(!UseReadyKey)
			{
				BeginPostStimulusDelay();
			}
		}
		
		/// <summary>
		/// Handles keys that are neither ready nor reaction key, and ignores them when
		/// SkipWrongReactionKey is set. During the stimulus a key listed in AllowedKeys is WrongKey
		/// and any other is LogicError, and the post-stimulus delay still runs; at other times the
		/// trial ends at once as LogicError.
		/// </summary>
		private void ProcessAnyKeyDown(Keys k)
		{
            log.DebugFormat(StringsVerifier.LoggedDebugString("Entering ProcessAnyKeyDown({0})"), k.ToString());

			if(SkipWrongReactionKey)
				return;

            KillAllTimers();
            if (CurrentState == ActionTestState.StimulusOnScreen)
			{
				Reaction.Type = ReactionType.LogicError;
				
				// if this key is one of allowed keys then WrongKey, LogicError -- otherwise
				if(AllowedKeys != null)
				{
					foreach(Keys kAllowed in AllowedKeys)
					{
						if(k == kAllowed)
						{
							Reaction.Type = ReactionType.WrongKey;
							break;
						}
					}
				}

				BeginPostStimulusDelay();
			}
			else
			{
				StateLogicalError();
			}				
		}

		/// <summary>
		/// Outside WaitReadyKey it only records the key as held, which is what WaitReadyKey polls
		/// for.
		/// </summary>
		private void ProcessReadyKeyDown()
		{
			if(!UseReadyKey)
				return;
            log.Debug(StringsVerifier.LoggedDebugString("Entering ProcessReadyKeyDown"));

			ReadyKeyState = KeyState.Down;
			if(CurrentState == ActionTestState.WaitReadyKey)
			{
				Reaction.ReadyTime = GetTickCount - m_ReadyTime;
				KillAllTimers();
				BeginPostStimulusDelay();
			}
		}

		private void ProcessReactionKeyUp()
		{
            log.Debug("Entering ProcessReactionKeyUp");
		}
		
		/// <summary>
		/// A release during the stimulus marks the start of the motor phase; a release at any other
		/// point ends the trial as LogicError.
		/// </summary>
		private void ProcessReadyKeyUp()
		{
			ReadyKeyState = KeyState.Up;
			if(CurrentState == ActionTestState.StimulusOnScreen)
			{
				m_MotorTime = GetTickCount;
				Reaction.CorticalTime = GetTickCount - m_CorticalTime;
			}
			else
				StateLogicalError();
		}
		
		/// <summary>
		/// Written by the UI thread's key handlers and read by the wait thread.
		/// </summary>
		private KeyState ReadyKeyState = KeyState.Up;

		/// <summary>
		/// The ready key is tested first, so if ReadyKey equals ReactionKey every press takes the
		/// ready path.
		/// </summary>
		private void owner_KeyDown(object sender, KeyEventArgs e)
		{
			// is it and our reaction key ?
			if(e.KeyCode == ReadyKey)
			{
				ProcessReadyKeyDown();
				return;
			}

			if(e.KeyCode == ReactionKey)
			{
				ProcessReactionKeyDown();
				return;
			}

			ProcessAnyKeyDown(e.KeyCode);
		}

		private void owner_KeyUp(object sender, KeyEventArgs e)
		{
			// Unlike KeyDown, both checks run, and releases of other keys are ignored.
			if(e.KeyCode == ReadyKey)
			{
				ProcessReadyKeyUp();
			}
			
			if(e.KeyCode == ReactionKey)
			{
				ProcessReactionKeyUp();
			}
		}

		private void owner_KeyPress(object sender, KeyPressEventArgs e)
		{
            log.Debug("Entering owner_KeyPress");
			// While the ready key is held during the stimulus, character input is marked handled
			// so the control does not process it.
			if(UseReadyKey && ReadyKeyState == KeyState.Down && 
                CurrentState == ActionTestState.StimulusOnScreen)
			// disable others keys - e.g. space
			{
                log.Debug("Entering owner_KeyPress - KeyPress event was handled");
				e.Handled = true;
			}
		}

		private void tPreStimulusTimer_Tick(object sender, EventArgs e)
		{
			CurrentState = ActionTestState.StimulusOnScreen;
			
			int time = GetTickCount;
			// Both stamps are taken before drawing, so drawing time is included in the measured
			// times.
			m_CorticalTime = time;
			m_MotorTime = time;

			KillAllTimers();
			DrawStimulus();

			// 0 leaves no response window, so the stimulus stays until a key is pressed; a
			// negative value makes ExTimer tick at once and the trial becomes Missed.
			if(OnStimulusDelay != 0)
			{
				// если время на стимул не бесконечно, то создаем таймер
                tOnStimulusTimer = new ExTimer();
				tOnStimulusTimer.Interval = OnStimulusDelay;
				tOnStimulusTimer.Tick += new EventHandler(tOnStimulusTimer_Tick);
				tOnStimulusTimer.Start();
			}
		}
		
		private void tOnStimulusTimer_Tick(object sender, EventArgs e)
		{
            log.Debug("Entering tOnStimulusTimer_Tick");

			CurrentState = ActionTestState.Finish;
			Reaction.Type = ReactionType.Missed;

			KillAllTimers();
			BeginPostStimulusDelay();
		}
		
		private void BeginPostStimulusDelay()
		{
            log.Debug("Entering BeginPostStimulusDelay");

			// A post-stimulus delay that is already running is left alone rather than restarted.
			if(tPostStimulusTimer != null && tPostStimulusTimer.Enabled)
				return;
			tPostStimulusTimer = new ExTimer();
			tPostStimulusTimer.Interval = PostStimulusDelay;
			tPostStimulusTimer.Tick += new EventHandler(tPostStimulusTimer_Tick);
			tPostStimulusTimer.Start();
		}
		
		/// <summary>
		/// The tick's sender, the timer, is passed on to TakeReaction handlers.
		/// </summary>
		private void tPostStimulusTimer_Tick(object sender, EventArgs e)
		{
            log.Debug("Entering tPostStimulusTimer_Tick");

			KillAllTimers();
			CurrentState = ActionTestState.Finish;
			OnTakeReaction(sender, Reaction);
		}

		/// <summary>
		/// Reports LogicError at once, which resets the trial, and then counts it toward the error
		/// series.
		/// </summary>
		private void StateLogicalError()
		{
            log.Debug("Entering StateLogicalError"); 

			Reaction.Type = ReactionType.LogicError;
			OnTakeReaction(this, Reaction);

			if(++SeriesErrorCount == ThresholdError)
			{
				OnMuchError();
			}
		}
		
		/// <summary>
		/// Undoes everything a trial may have started: timers, the ready-key wait thread and the
		/// drawn stimulus.
		/// </summary>
		private void ResetStimulus()
		{
			KillAllTimers();

			if(tdWaitReadyKey != null && tdWaitReadyKey.IsAlive)
			{
				tdWaitReadyKey.Abort();
				tdWaitReadyKey = null;
			}

			ClearStimulus();
		}

		/// <summary>
		/// Takes the same path as a finished trial, so handlers receive Cancelled and the trial is
		/// reset.
		/// </summary>
		public void Cancel()
		{
			Reaction.Type = ReactionType.Cancelled;
			OnTakeReaction(this, Reaction);
		}

        /// <summary>
        /// A zero or negative Interval is not stored; the timer then ticks once synchronously when
        /// started and never becomes enabled.
        /// </summary>
        class ExTimer : System.Windows.Forms.Timer
        {
            public ExTimer()
            {
            }
            private bool PassTimer = false;
            public new int Interval 
            {
                get 
                {
                    return base.Interval;
                }
                set
                {
                    // The base Interval keeps its previous value, and PassTimer stays set for the
                    // life of this timer.
                    if (value <= 0)
                    {
                        PassTimer = true;
                        return;
                    }
                    base.Interval = value;
                    return;
                }
            }

            /// <summary>
            /// Goes through the overridden Enabled so that PassTimer takes effect.
            /// </summary>
            public void Start()
            {
                Enabled = true;
            }
            public override bool Enabled
            {
                get
                {
                    return base.Enabled;
                }
                set
                {
                    if (PassTimer && value == true) 
                    {
                        base.OnTick(EventArgs.Empty);
                        return;
                    }
                    base.Enabled = value;
                }
            }
        }

		#region IDisposable Members

		/// <summary>
		/// Stops the wait thread and timers and drops the delegates, the graphics context and the
		/// owner reference.
		/// </summary>
		public void Dispose()
		{
			// снимем нить ожидания готовности
			if(tdWaitReadyKey != null && tdWaitReadyKey.IsAlive)
			{
				tdWaitReadyKey.Abort();
			}
			tdWaitReadyKey = null;

			// убьем все таймеры
			KillAllTimers();
			ClearStimulusMethod = null;
			DrawStimulusMethod = null;
			GraphicsContext = null;
			m_OwnerForm = null;
		}

		#endregion

		/// <summary>
		/// A release that happens after focus leaves is not reported to the owner, so the ready key
		/// is taken as up.
		/// </summary>
		private void owner_LostFocus(object sender, EventArgs e)
		{
			ReadyKeyState = KeyState.Up;
		}

	}
}
