using System;
using System.Windows.Forms;
using log4net;

namespace TorreNia.LanveMex.methods.core.settings
{
	/// <summary>
	/// Summary description for BasicSettingsUI.
	/// </summary>
	public class BasicSettingsUI : ISettingsUI
	{
		/// <summary>
		/// Метод, выполняющий преобразование данных из/в ISettings в/из элементов интерфейса.
		/// Вызывается в ответ на взаимодействие пользователя с элементами интерфейса,
		/// когда необходимо считать/записать данные настроек.
		/// </summary>
		private DataExchangeDelegate m_DXDelegate;

		/// <summary>
		/// Ссылка на интерфейс который хранит в себе интерфейс
		/// </summary>
		private Control m_Tab;

		private ISettings m_InitialSettings;

		private ISettings m_CurrentSettings;

		#region Logging

		private log4net.ILog log;

		#endregion

		/// <summary>
		/// Stays at its default value until SetPreferences is called.
		/// </summary>
		private Category m_category;

		#region Constructors

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="page">Основная панель с которой работаем.</param>
		/// <param name="dx">Метод, выполняющий перемещению данных из/в ISettings в/из элементов интерфейса 
		/// (такой же как в методе UpdateData(bool)).
		/// </param>
		public BasicSettingsUI( Control page, DataExchangeDelegate dx )
		{
			m_DXDelegate = dx;
			m_Tab        = page;

			// The logger name is the concatenation of this class name and the page type, so each
			// page logs under its own name.
			log = log4net.LogManager.GetLogger( typeof( BasicSettingsUI ).ToString() + m_Tab.GetType().ToString() );
		}
		#endregion

		#region ISettingsUI Members
		#region interface members

		public Control GetTabPage()
		{
			return m_Tab;
		}

		/// <summary>
		/// Получить категорию настроек - см. {@link Category}.
		/// </summary>
		/// <returns>Категория настроек - см. {@link Category}.</returns>
		public Category GetCategory()
		{
			return m_category;
		}

		/// <summary>
		/// Установить настройки.
		/// Сохраняются копии переданного объекта настроек - исходная и текущая,
		/// после чего данные переносятся в элементы интерфейса.
		/// </summary>
		/// <param name="sourcePreferences">Исходные настройки</param>
		public void SetPreferences( ISettings sourcePreferences )
		{
			// Two independent clones keep edits to the current copy away from both the reset point
			// and the caller's object. A Clone that does not return ISettings yields null.
			m_category        = sourcePreferences.GetCategory();
			m_InitialSettings = sourcePreferences.Clone() as ISettings;
			m_CurrentSettings = sourcePreferences.Clone() as ISettings;
			UpdateData( false );
		}

        /// <summary>
        /// Получить текущие настройки 
		/// </summary>
		/// <returns>Ссылка на внутренний объект с настройками - обратите внимание что отдается ссылка на интерфейс -
		/// конвертируйте к фактическому типу
		/// </returns>
		public ISettings GetPreferences()
		{
			// UI values are pulled first, and InvalidUserInputException reaches the caller. The
			// internal object itself is returned, so later changes by the caller affect this page.
			UpdateData( true );
			return m_CurrentSettings;
		}

		/// <summary>
		/// Сбросить изменения которые пользователь внес на вкладку.
		/// </summary>
		public void Reset()
		{
			// Does nothing before SetPreferences.
			if ( m_InitialSettings != null )
			{
				m_CurrentSettings = m_InitialSettings.Clone() as ISettings;
				UpdateData( false );
			}
		}

		/// <summary>
		/// Установить настройки вкладки в настройки по-умолчанию.
		/// </summary>
		public void Default()
		{
			// Requires SetPreferences first; before that m_CurrentSettings is null.
			m_CurrentSettings.Default();
			UpdateData( false );
		}

		/// <summary>
		/// Проверить изменились ли данные на вкладке.
		/// </summary>
		/// <returns>Возвращает true если на вкладке изменились данные.</returns>
		public bool IsModified()
		{
			// Always false before SetPreferences. The result depends on the settings type's
			// Equals: with reference equality, the two clones would always count as modified.
			return ( m_InitialSettings != null ) && ( m_CurrentSettings != null ) && !m_InitialSettings.Equals( m_CurrentSettings );
		}

		#endregion
		#endregion

		#region Exchanging data with Interface Elements
		/// <summary>
		/// Выполнить перемещению данных из/в ISettings в/из элементов интерфейса.
		/// </summary>
		/// <param name="bSaveAndValidate">Направление перемещения данных.
		/// true - из элементов интерфейса в ISettings.
		/// false - из ISettings в элементы интерфейса.</param>
		public void UpdateData( bool bSaveAndValidate )
		{

			DataExchangeContext context = new DataExchangeContext();
			context.m_bSaveAndValidate = bSaveAndValidate;

			// Both branches make the same call. The delegate reads the direction from
			// context.m_bSaveAndValidate.
			if ( bSaveAndValidate )
			{
				try
				{
					m_DXDelegate( context, m_CurrentSettings );
				}
				catch ( InvalidUserInputException )
				{
					throw;
				}
			}
			else
			{
				try
				{
					m_DXDelegate( context, m_CurrentSettings );
				}
				catch ( InvalidUserInputException )
				{
					throw;
				}
			}
		}


		#endregion

		#region Exception
		/// <summary>
		/// Метод, выполняющий проверку входного аргумента.
		/// Проверяется здесь для того, чтобы можно было в конструкторе указать пару классов: 
		/// 1) класс настроек и 2) класс интерфейса. В случае если такие классы не соответствуют, 
		/// необходимо бросить exception - для этого мы и вызываем метод  CheckArgumentType.
		/// </summary>
		/// <param name="obj">Excpeted object. Обычноно - экземпляр класса настроек.</param>
		/// <param name="TypeNeeded">Excpeted type. Обычноно - экземпляр класса настроек.</param>
		/// <returns>True - если классы соответствуют.</returns>
		public bool CheckArgumentType( object obj, System.Type TypeNeeded )
		{
			try
			{
				// The type must match exactly; a subclass of TypeNeeded does not.
				if ( obj.GetType() != TypeNeeded )
				{
					string msg = String.Format( resources.IncorrectArgumentTypeTemplate, TypeNeeded.FullName );
					log.Error( msg );
					throw new ArgumentException( msg );
				}
			}
			catch ( ArgumentException )
			{
				throw;
			}
			catch ( Exception e )
			{
				log.Error( e );
			}
			return true;

		}

		#endregion
	}
}
