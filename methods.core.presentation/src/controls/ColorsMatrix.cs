using System;
using System.Drawing;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls {
  /// <summary>
  /// Контейнер для массива NxN цветов. Используется как параметр вызова функции сценариев по рендерингу DrawMatrix (см. IReport2.DrawMatrix())
  /// Создавать и инициализировать в сценарии с помощью функции ParamsCreator.SetColorMatrix()
  /// </summary>
  public class ColorsMatrix {

    // массив цветов
    public Color[] m_ColorsArray;

    // кол-во строк и столбцов в ColorsArray.
    // м.б. различным
    public int m_RowsCount;
    public int m_ColumnsCount;

    /// <summary>
    /// Constructor
    /// </summary>
    public ColorsMatrix(Color[] colorsArray, int columnsCount, int rowsCount) {

      m_ColorsArray = colorsArray;
      m_ColumnsCount = columnsCount;
      m_RowsCount = rowsCount;
    }//constructor

    /// <summary>
    /// Constructor for square color matrix
    /// </summary>
    public ColorsMatrix(Color[] colorsArray) {

      // The array is stored as given, not copied, so later changes made through the caller's
      // reference show up here.
      m_ColorsArray = colorsArray;

      // square side
      int side;
      side = 0;
      if (colorsArray != null) {
        // The side is the integer square root of the length, rounded down: 9 colours give 3x3, 10
        // colours also give 3x3 and the last colour is never covered. With a null array, both
        // counts stay 0.
        side = (int)Math.Sqrt(colorsArray.Length);
        m_ColumnsCount = side;
        m_RowsCount = side;
      }
    }//constructor

  }//class
}//namespace
