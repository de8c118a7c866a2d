using System;
using System.Windows.Forms;

namespace 
        TorreNia.LanveMex.methods.core.presentation.script
{
    /// <summary>
    /// вспомогательные функции для использования сценариями
    /// </summary>
    public delegate void GetParamsDelegate( TorreNia.LanveMex.script.ParamArray p );

    /// <summary>
    /// Предоставляет данные для выбора пользователем стилей сценария (собственно обьект должен вернуть форму выбора)
    /// </summary>
    public interface IScriptEditorFactoryImpl
    {
        /// <summary>
        /// При вызове редактора стилей сценария данный метод возвращает форму (вернее, фабрику для неё) редактора, которая будет использована.
        /// </summary>
        TorreNia.LanveMex.script.editor.IScriptEditor GetScriptEditor();
        
    }
}
