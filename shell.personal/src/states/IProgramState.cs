namespace TorreNia.LanveMex.shell.personal.states
{
    /// <summary>
    /// Every workflow state implements every event, so user actions and workflow steps can be
    /// forwarded to the current state without checking which one it is; each state decides how it
    /// reacts to login, examination, results and quitting.
    /// </summary>
    internal interface IProgramState
    {
        /// <summary>месте - действия выполняймые при входе в текущее состояние</summary>
        void        Enter();
        /// <summary>месте - действия выполняймые при выходе из текущего состояния</summary>
        void        Leave();
        /// <summary>действия при нажатии кнопки</summary>
        bool        KeyPressed( System.Windows.Forms.Keys key );
        /// <summary>вход в систему</summary>
        void        Login();
        /// <summary>выход из системы</summary>
        void        Logout();
        /// <summary>информация о пациенте изменилась</summary>
        void        PersonalInformationChanged();
        /// <summary>перейти в режим подготовки к снятию электограммы</summary>
        void        PrepareInspection();
        /// <summary>начать обследование</summary>
        void        RunInspection();
        /// <summary>отменить обследование</summary>
        void        CancelInspection();
        /// <summary>закончить обследование и результаты не отображать</summary>
        void        FinishInspection();
        /// <summary>закончить обследование и показать результаты</summary>
        void        FinishInspectionAndShowResults();
        /// <summary>выбрать результат для представления</summary>
        void        SelectResults();
        /// <summary>представить выбранные результаты</summary>
        void        MakePresentationOfSelectedResults();
        /// <summary>отменить представление результатов</summary>
        void        CancelPresentation();
        /// <summary>выход из программы</summary>
        void        Quit();
    }
}
