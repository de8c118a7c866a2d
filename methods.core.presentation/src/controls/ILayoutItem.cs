namespace TorreNia.LanveMex.methods.core.presentation.script.controls
{
    /// <summary>
    /// Интерфейс компонентов, которые надо уметь растягивать по высоте, для того, что их растянули та или иная ячейка в гриде
    /// </summary>
    public interface ILayoutItem
    {
        /// <summary>
        /// Вызов, который должна сделать ячейка, после того как она поставилась на нужное место, чтобы её контрол мог пересчитать себя 
        /// и вернуть фактически требуемые размеры
        /// </summary>
        /// <param name="width">Ширина ячейки, в которую нужно вставить контрол</param>
        /// <returns>Высота, оказавшаяся у контрола после укладки</returns>
        double UpdateAndRecalcLayout(double width);
    }
}
