using System;
using System.Reflection;

using log4net;

using TorreNia.LanveMex.methods.core;
using TorreNia.LanveMex.methods.core.settings;
using TorreNia.LanveMex.common.verification;
using TorreNia.LanveMex.methods.core.factory;

namespace TorreNia.LanveMex.methods.core.factory
{
	/// <summary>
	/// Класс проверяет методы, что они корректно оформлены, то есть конкретно:
	/// 1) Корректно реализуют интерфейс IMethod
	/// 2) Корректно реализуют определение своих параметров
	/// </summary>
	public class MethodVerifier
	{
		#region Log4Net
		private static readonly ILog log = LogManager.GetLogger(typeof (MethodVerifier));
		#endregion

		#region Конструкторы
		/// <summary>
		/// Both the method and its info are required. The verifier keeps no other input.
		/// </summary>
		public MethodVerifier(IMethod method, IMethodInfo methodInfo)
		{
			if (null == method)
			{
				throw new ArgumentNullException("method");
			}

			if (null == methodInfo)
			{
				throw new ArgumentNullException("methodInfo");
			}

			im = method;
			imi = methodInfo;
		}
		#endregion

		#region Методы для логгирования ошибок и предупреждений, а также подсчета их количества
		/// <summary>
		/// Данный метод обнаружил ошибку при проверке метода
		/// </summary>
		/// <param name="error_message">Сообщение об ошибке. Оно записывается в лог и отображается пользователю.</param>
		private void MethodError(string error_message)
		{
			error_count++;
            log.ErrorFormat(strings.error_cheking_method_implementation, imi.Alias, error_message);
		}

		/// <summary>
		/// Данный метод обнаружил предупреждение о возможной ошибке при проверке метода
		/// </summary>
		/// <param name="warning_message">Сообщение о предупреждении. Оно записывается в лог и отображается пользователю.</param>
		private void MethodWarning(string warning_message)
		{
			warn_count++;
			log.WarnFormat(strings.error_cheking_method_implementation, imi.Alias, warning_message);
		}

		/// <summary>
		/// Вспомогательная функция, которая делает Warning или Error - в зависимости от параметра
		/// </summary>
		/// <param name="message"></param>
		/// <param name="IsWarning"></param>
		private void MethodWarningOrError(string message, bool IsWarning)
		{
			if (IsWarning)
			{
				MethodWarning(message);
			}
			else
			{
				MethodError(message);
			}
		}
		#endregion
	
		/// <summary>
		/// На основе рефлексии вызывает одну из фабричных функций, если метод вернул null или
		/// если генерировалось исключение, то в лог пишется ошибка или предупрежения.
		/// </summary>
		/// <param name="factory">Фабрика, для которой вызывается функция</param>
		/// <param name="FactoryFunctionName">Имя вызываемой функции</param>
		/// <param name="message_on_error">Сообщение об ошибке, записываемой в лог, если что-то пошло не так</param>
		/// <param name="FailureIsWarning">
		/// В случае возникновения ошибки или если функция возвращает не то, что от неё ожидается, то 
		/// true - пишется в лог, а также на экран пользователю предупреждение. 
		/// false - пишется в лог и на экран - ошибка, которая не дает методу использовать тестами.
		/// </param>
		/// <returns>Возвращает созданный объект. Если функция вернула null или было сгенерировано исключение, то возвращает null.</returns>
		private object TryCallFactoryFunction(object factory, string FactoryFunctionName, string message_on_error, bool FailureIsWarning)
		{
			// Only public instance methods are searched. A missing one throws
			// MemberAccessException, which Verify's outer catch turns into a single error, and the
			// remaining checks are skipped.
			BindingFlags bindings = BindingFlags.Public | BindingFlags.Instance;
			System.Reflection.MethodInfo method_info = factory.GetType().GetMethod(FactoryFunctionName, bindings);
			if (null == method_info)
			{
				throw new MemberAccessException(string.Format(StringsVerifier.ExceptionComment("Method {0} not found"), FactoryFunctionName));
			}

			try
			{
				// Every parameter is passed as null, so a value-type parameter gets its default
				// value.
				object result = method_info.Invoke(factory, new object[method_info.GetParameters().Length]);
				if (null == result)
				{
					MethodWarningOrError(message_on_error, FailureIsWarning);
				}
				else
				{
					return result;
				}
			}
			catch (Exception)
			{
				// Any exception, including the factory's own wrapped in TargetInvocationException,
				// is reported like a null result.
				MethodWarningOrError(message_on_error, FailureIsWarning);
			}

			return null; // Что-то пошло не так, поэтому возвращаем null
		}

		/// <summary>
		/// Вызывает у объекта Dispose, если он относится к типу IDisposable. Если объект null, то
		/// ничего не делает.
		/// </summary>
		private void DisposeDisposableNonNullObject(object obj)
		{
			// Objects are built only to prove the factories work, so they are released at once.
			IDisposable disposable_obj = obj as IDisposable;

			// Если тип объекта реализует IDisposable и объект не null, вызываем у него Dispose()
			if (null != disposable_obj)
			{
				disposable_obj.Dispose();
			}
		}

		/// <summary>
		/// Выполняет проверку метода.
		/// </summary>
		/// <returns>Результат проверки</returns>
		public MethodVerificationResult Verify()
		{
			// Reset so one verifier can run Verify again with fresh counts.
			error_count = 0;
			warn_count = 0;

			try
			{
				// A missing test object, processor, screen presentation or report renderer is an
				// error. A missing export converter or old PDS adaptor is only a warning.
				object test_object = TryCallFactoryFunction(im, "CreateTestObject", strings.method_does_not_provide_test_object, false);
				DisposeDisposableNonNullObject(test_object);

				object processing_object = TryCallFactoryFunction(im, "CreateMethodDataProcessor", strings.method_does_not_provide_processing_object, false);
				// A processor that is not an IMethodDataProcessor throws here. The outer catch
				// counts that as one error, and the checks after it do not run.
				IMethodDataProcessor mdp = null == processing_object ? null : (IMethodDataProcessor)processing_object;
				if (null != mdp) // не null только если объект создан
				{
					// The converter factory lives on the processor, so it can only be checked when
					// a processor was created.
					object export_converter = TryCallFactoryFunction(processing_object, "GetDataConverter", strings.method_does_not_provide_export_converter_object, true);
					DisposeDisposableNonNullObject(export_converter);
				}
				// The processor is disposed after the converter it produced.
				DisposeDisposableNonNullObject(processing_object);


				// Создаем объект для отображения на экране
				object data_presenation = TryCallFactoryFunction(im, "CreateMethodDataPresentation", strings.method_does_not_provide_screen_presentation_object, false);
				DisposeDisposableNonNullObject(data_presenation);


				object report_presentation = TryCallFactoryFunction(im, "CreateMethodReportRenderer", strings.method_does_not_provide_report_presentation_object, false);
				DisposeDisposableNonNullObject(report_presentation);

				object old_pds_methods_adaptor = TryCallFactoryFunction(im, "CreateOldPdsMethodAdaptor", strings.method_does_not_provide_old_pds_files_support, true);
				DisposeDisposableNonNullObject(old_pds_methods_adaptor);

				/* Проверяем, что все методы действительно корректно скопировали объекты настроек,
				 * а также, что не присутствует пустых объектов настроек */
				if (null == imi.Settings)
				{
					MethodError(strings.method_did_not_specify_its_parameters);
				}
				else
				{
					foreach (ISettings s in imi.Settings)
					{
						if (s == null)
						{
							MethodError(strings.method_provided_null_setting_for_a_category);
						}
						else
						{
							// The clone must be non-null and of exactly the same runtime type. A
							// clone of a base type counts as an error.
							ISettings copy = s.Clone() as ISettings;
							if (copy == null || copy.GetType() != s.GetType())
							{
								string error_message = string.Format(strings.method_settings_does_not_implement_clone_operation, s.GetCategory());
								MethodError(error_message);
							}
						}
					}

					// The Processing category must be present. A null here throws on Clone, which
					// the outer catch counts as one error.
					ISettings settings1 = imi.Settings[Category.Processing];
					ISettings settings2 = settings1.Clone() as ISettings;

					// Проверяем, что как функция сравнения работает корректно
					try
					{
						// Comparing with null must return false without throwing.
						if (settings1.Equals(null))
						{
							MethodError(strings.method_does_not_correctly_implement_settings_comparison_functions);
						}
					}
					catch
					{
						MethodError(strings.method_does_not_correctly_implement_settings_comparison_functions);
					}

					try
					{
						// A clone must compare equal to its source.
						if (!settings1.Equals(settings2))
						{
							MethodError(strings.method_does_not_correctly_implement_settings_comparison_functions);
						}
					}
					catch
					{
						MethodError(strings.method_does_not_correctly_implement_settings_comparison_functions);
					}

				}
			}
			catch (Exception e)
			{
				// However many checks this cuts short, an escaped exception adds exactly one
				// error.
				log.Error(e);
				error_count++;
			}

			MethodVerificationResult mvr = new MethodVerificationResult();
			mvr.error_count = error_count;
			mvr.warn_count = warn_count;
			return mvr;
		}
		#region Поля, задаваемые при создании объекта
		/// <summary>
		/// Экземпляр класса, который реализует
		/// интерфейс IMethod и проверяемый на корректность реализации
		/// </summary>
		private IMethod im;

		/// <summary>
		/// Экземпляр класса, реализующего интерфейс IMethodInfo, 
		/// в котором хранится информация о проверяемом методе
		/// </summary>
		private IMethodInfo imi;
		#endregion // Поля, задаваемые при создании объекта

		#region Поля, обновляемые методами класс при проверке (обнуляются автоматически в Verify)
		/// <summary>
		/// Количество ошибок, обнаруженных при проверке корректности реализации IMethod
		/// </summary>
		private int error_count = 0;

		/// <summary>
		/// Количество предупреждений о возможных ошибках, обнаруженных при проверке корректности реализации IMethod
		/// </summary>
        private int warn_count = 0;
		#endregion // Поля, обновляемые методами класс при проверке
	}
}
