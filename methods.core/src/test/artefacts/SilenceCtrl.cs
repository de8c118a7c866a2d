/*
 * A one-button control that toggles a silence artefact through a SilenceArtefactController. A
 * click asks the controller to begin or end the artefact, and the button changes only if the
 * controller returns true. The controller's ArtefactBegin and ArtefactEnd events update the same
 * button text, colour and m_IsSilence, so both paths stay in step. Without a controller the button
 * is disabled on load.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using TorreNia.LanveMex.common.utils;

namespace TorreNia.LanveMex.methods.core.test.artefacts
{
    public class SilenceCtrl : UserControl
    {
        SilenceArtefactController m_parent;
        ResourceManager rm = ResourceManagerFactory.GetInstance("TorreNia.LanveMex.methods.core.test.artefacts.strings", Assembly.GetExecutingAssembly());

        /// <summary>
        /// This constructor leaves m_parent null, so clicks change nothing and SilenceCtrl_Load
        /// disables the button.
        /// </summary>
        public SilenceCtrl()
        {
            InitializeComponent();
        }


        public SilenceCtrl(SilenceArtefactController parent)
        {
            m_parent = parent;
            m_parent.ArtefactBegin += new ArtefactBeginDelegate(m_parent_ArtefactBegin);
            m_parent.ArtefactEnd += new ArtefactEndDelegate(m_parent_ArtefactEnd);
            InitializeComponent();
        }

        /// <summary>
        /// The choice follows m_IsSilence, not the button text, so the text must always be set
        /// together with the flag.
        /// </summary>
        void button_Silence_Click(object sender, EventArgs e)
        {
            if (!IsSilence)
                SilenceBegin();
            else
                SilenceEnd();
        }
        /// <summary>
        /// В логе устройства имеется ли информация об тишине? 
        /// </summary>
        bool m_IsSilence = false;
        bool IsSilence
        {
            get
            {
                return m_IsSilence;
            }
        }

        /// <summary>
        /// If OnArtefactBegin returns false, the button and flag stay as they were.
        /// </summary>
        void SilenceBegin()
        {
            if (m_parent != null)
                if (m_parent.OnArtefactBegin())
                {
                    UpdateOnBeginArtefact();
                }
        }

        private void UpdateOnBeginArtefact()
        {
            // The text is looked up in the resource set by key. The designer's initial text and
            // red colour stay until the first begin or end.
            button_Silence.Text = rm.GetString("end_silence");
            button_Silence.ForeColor = Color.Red;
            m_IsSilence = true;
        }

        void SilenceEnd()
        {
            if (m_parent != null)
                if (m_parent.OnArtefactEnd())
                {
                    UpdateOnEndArtefact();
                }
        }

        private void UpdateOnEndArtefact()
        {
            button_Silence.Text = rm.GetString("begin_silence");
            button_Silence.ForeColor = Color.Black;
            m_IsSilence = false;
        }

        private void SilenceCtrl_Load(object sender, EventArgs e)
        {
            // The button is enabled only when a controller was passed to the constructor.
            button_Silence.Enabled = m_parent != null;
        }

        /// <summary>
        /// This updates the display directly without calling OnArtefactBegin again, which keeps the
        /// button in step when the controller starts the artefact itself.
        /// </summary>
        void m_parent_ArtefactBegin(IArtefactController source)
        {
            UpdateOnBeginArtefact();
        }

        void m_parent_ArtefactEnd(IArtefactController source)
        {
            UpdateOnEndArtefact();
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.button_Silence = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // button_Silence
            // 
            this.button_Silence.Dock = System.Windows.Forms.DockStyle.Fill;
            this.button_Silence.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.button_Silence.ForeColor = System.Drawing.Color.Red;
            this.button_Silence.Location = new System.Drawing.Point(0, 0);
            this.button_Silence.Name = "button_Silence";
            this.button_Silence.Size = new System.Drawing.Size(160, 32);
            this.button_Silence.TabIndex = 0;
            this.button_Silence.Text = "ВКЛ. ТИШИНУ";
            this.toolTip1.SetToolTip(this.button_Silence, "Удерживайте клавишу \"Пробел\" для вставки фрагмента \"тишины\".");
            this.button_Silence.Click += new System.EventHandler(this.button_Silence_Click);
            // 
            // SilenceCtrl
            // 
            this.Controls.Add(this.button_Silence);
            this.Name = "SilenceCtrl";
            this.Size = new System.Drawing.Size(160, 32);
            this.Load += new System.EventHandler(this.SilenceCtrl_Load);
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private Button button_Silence;
        private ToolTip toolTip1;
        #endregion
    }
}
