using System.Windows.Forms;

using TorreNia.LanveMex.script;

namespace TorreNia.LanveMex.methods.core.presentation.script
{
    /// <summary>
    /// Обработчик событий с параметром дерева
    /// </summary>
    public delegate void NodeEventHandler( interfaces.IPresentationTreeNode node );
}

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
    /// <summary>
    /// Интерфейс ноды дерева представления рассказывает о ней
    /// </summary>
    [ScriptCommentResource("InterfacesComments")]
    public interface IPresentationTreeNode
    {
        /// <summary>
        /// Массив дочернихнод 
        /// </summary>
        IPresentationTreeNode[] SubNodes { get; }
        
        /// <summary>
        /// Текст для отображения
        /// </summary>
        string Text { get; set; }
        
        /// <summary>
        /// Получает текст ноды, отображаемый на экране пользователя (сверстанный из Text + заголовка типа ноды + префикса)
        /// </summary>
        string ViewText { get; set; }
        
        /// <summary>
        /// Признак видимости
        /// </summary>
        bool ViewVisible { get; set; }

        /// <summary>
        /// Ссылка на корень дерева, по умолчанию содержит ссылку на саму себя
        /// </summary>
        IPresentationTreeNode Root { get; }

        /// <summary>
        /// Добавляет пустой подузел и возвращает ссылку на него. 
        /// </summary>
        IPresentationTreeNode AddNode();

        /// <summary>
        /// Удаляет указанный подузел
        /// </summary>
        void RemoveNode(IPresentationTreeNode node);

        /// <summary>
        /// Добавляет подузел с указанным текстом.
        /// </summary>
        /// <param name="text">Текст для отображения</param>
        /// <returns>Созданный узел</returns>
        IPresentationTreeNode AddNode(string text);


        /// <summary>
        /// Добавляет узел - текстбокс
        /// </summary>
        ITextBox AddTextBox( string title, string text, int cy );



        /// <summary>
        /// Добавляет узел - таблицу без рядов
        /// </summary>
        [ScriptCommentResourceItemId("AddTable_1")]
        ITable AddTable(string title);
        /// <summary>
        /// Добавляет узел - таблицу с указанным количеством строк и колонок
        /// </summary>
        /// <param name="rows">Количество строк</param>
        /// <param name="cols">Количество колонок</param>
        [ScriptCommentResourceItemId("AddTable_3")]
        ITable AddTable(string title, int rows, int cols);
        
        /// <summary>
        /// Добавляет узел - диаграмму pie
        /// </summary>
        /// <param name="title">Имя</param>
        IPie AddPie(string title, int height);
        
        /// <summary>
        /// Добавляет узел - диаграмму clouds
        /// </summary>
        /// <param name="title">Имя</param>
        IClouds AddClouds(string title, int height);
        
        /// <summary>
        /// Добавляет узел - диаграмму chart
        /// </summary>
        /// <param name="title">Имя</param>
        IChart AddChart(string title, int height);
        	
        /// <summary>
        /// Добавляет узел - диаграмму "Гистограмма"
        /// </summary>
        /// <param name="title">Имя</param>
        IBarChart AddHistogram(string title, int height);
        
		/// <summary>
        /// Добавляет узел - профиль человека
        /// </summary>
        /// <param name="title">Имя</param>
        IPersonProfile AddPersonProfile(string title, int height);

        /// <summary>
        /// Доавляет узел - словарь терминов
        /// </summary>
        ITermDictionary AddDictionary(string title, int height);

        /// <summary>
        /// Добавляет отчёт в виде дерева
        /// </summary>
        ITestChoicesInfo AddTestChoicesInfo(string title, int height);

        /// <summary>
        /// Добавляет матрицу попаданий
        /// </summary>
        IStateMatrix AddStateMatrix(string title, int height);

        /// <summary>
        /// Добавляет радард-график.
        /// </summary>
        /// <param name="title">Имя</param>
        /// <param name="height">Высота</param>
        IRadar AddRadar(string title, int height);

        /// <summary>
        /// Добавляет контрол "Уровень работы"
        /// </summary>
        IWorkLevel AddWorkLevel(string title, int height);

        /// <summary>
        /// Добавляет контрол заданной высоты и спозиционированный в данном родеме, как заданный.
        /// Контрол отвечает за свою высоту и дочернего контрола у него не существует.
        /// </summary>
        void AddControl(System.Windows.Forms.Control control, int height);

    }
}
