namespace TorreNia.LanveMex.methods.core.presentation.script.standard
{
    // этот интерфейс используется для получения списка доступчных сценариев 
    public interface IStandardScriptEnumerator
    {
        /// <summary>
        /// All built-in scripts that can be picked.
        /// </summary>
        IScriptHandler[] AllScripts { get;}

		// получение конкретного сценария
		IScriptHandler	GetScriptById( string id);

		// получение сценария по умолчанию
		IScriptHandler	DefaultScript { get; }
    }
}
