/*
 * Searches the plugin types that TypeLoader reports for ISettingsSupport in the executing
 * assembly's directory, and instantiates the first concrete class whose
 * TestSettingsSupportTargetClassAttribute names exactly the requested type.
 */
using System;
using System.Windows.Forms;
using TorreNia.LanveMex.common.plugins;
using System.IO;
using System.Reflection;

namespace TorreNia.LanveMex.methods.physio.cardio.settings
{
    public static class SettingsSupportUtil
    {
        /// <summary>
        /// Возвращает экземпляр класса, поддерживающего работу с настройками теста
        /// </summary>
        public static ISettingsSupport GetTestSettingsSupport(Type targetType)
        {
            TypeLoader pluginLoader = new TypeLoader();
            // Нужно получить полный путь
            string file_path = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);

            Uri uriCatalog = new Uri(file_path);
            Type[] types = pluginLoader.GetTypesForInterface(uriCatalog, "method.cardio", typeof(ISettingsSupport), true);

            if (types != null)
                foreach (Type type in types)
                    if (!(type.IsInterface || type.IsAbstract))
                    {
                        // Для полноценного соответствия необходимо еще проверить класс на наличие атрибута TestSettingsSupportTargetClassAttribute
                        object[] arr_attrs = type.GetCustomAttributes(typeof(TestSettingsSupportTargetClassAttribute), false);
                        foreach (object attr in arr_attrs)
                        {
                            TestSettingsSupportTargetClassAttribute target_attr = attr as TestSettingsSupportTargetClassAttribute;
                            if (target_attr != null)
                            {
                                // Matching uses exact type equality, so a class targeting a base
                                // or derived type of targetType does not match.
                                if (target_attr.TargetType == targetType)
                                {
                                    // This requires a public parameterless constructor, and the
                                    // first match in loader order wins.
                                    return (ISettingsSupport)Activator.CreateInstance(type);
                                }
                            }
                        }
                    }

            // Null is returned when the loader gives no types or no class targets targetType.
            return null;
        }
    }
}
