namespace TorreNia.LanveMex.methods.physio.cardio.presentation.common {
    /// <summary>Цвета, которым соответствуют состояния</summary>
    public class StateColor {
        public static readonly System.Drawing.Color LightRed = System.Drawing.Color.Pink;

        public static readonly System.Drawing.Color LightYellow = System.Drawing.Color.Yellow;
        public static readonly System.Drawing.Color LightGreen = System.Drawing.Color.LightGreen;

        public static readonly System.Drawing.Color Red = System.Drawing.Color.FromArgb(255, 108, 108);
        public static readonly System.Drawing.Color Yellow = System.Drawing.Color.FromArgb(255, 241, 108);
        public static readonly System.Drawing.Color Green = System.Drawing.Color.FromArgb(38, 155, 22);

        public static readonly System.Drawing.Color Current = System.Drawing.Color.Blue;
    }
}
