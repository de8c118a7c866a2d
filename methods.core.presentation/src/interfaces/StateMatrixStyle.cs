namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces 
{
    // Стили матрицы состояний
    public enum StateMatrixStyle { ColorCells=1, GradientCells, CircularGradientNoGridNoBoundingBox, smsTwoColors = ColorCells, smsGradient = GradientCells }
}
