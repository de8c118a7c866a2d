/*
 * Bundles the presentation objects for processed test data, built either from one
 * DataProcessingContainer or from an array, depending on which Create overload is used. MethodId
 * and Method read the single container first and fall back to the array's first element. The tree
 * root, presentations and report builders are public fields that other code fills in. Dispose
 * releases the report builder, the presentation and the containers, and nulls each reference.
 */
using System;
using System.ComponentModel.Design;
using System.Xml.Serialization;
using log4net;
using System.Windows.Forms;

using TorreNia.LanveMex.pds;
using TorreNia.LanveMex.common.data;          
using TorreNia.LanveMex.methods.core;
using TorreNia.LanveMex.methods.core.data;
using TorreNia.LanveMex.methods.core.settings;
using TorreNia.LanveMex.methods.core.test;
using TorreNia.LanveMex.monitor;
using TorreNia.LanveMex.device.logical;
using TorreNia.LanveMex.device;


using TorreNia.LanveMex.common.utils;
using TorreNia.LanveMex.database.connections;
using TorreNia.LanveMex.shell.patient.common;


using TorreNia.LanveMex.methods.core.physio;


using TorreNia.LanveMex.methods.core.presentation.script;
                                   
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;

namespace TorreNia.LanveMex.shell.physio.common.workspace
{
	public class Presentation : IDisposable
	{
		public IPresentationTreeNode m_RootNode;
		
		DataProcessingContainer m_Container;
		DataProcessingContainer[] m_Containers;

		public IMethodDataPresentation m_Presentation;
		public IMethodReportBuilder m_ReportBuilder;

        public IMethodDynamicsPresentation m_DynamicsPresentation;
        public IMethodReportBuilder m_DynamicsReportBuilder;

		/// <summary>
		/// The constructor is private, so instances come only from Create.
		/// </summary>
		private Presentation()
		{
		}


		public static Presentation Create(DataProcessingContainer container)
		{
			Presentation p = new Presentation();
			p.m_Container = container;
			return p;
		}
        public static Presentation Create(DataProcessingContainer[] containers)
        {
            Presentation p = new Presentation();
            p.m_Containers = containers;
            return p;
		}

		public DataProcessingContainer Helper
		{
			get	{ return m_Container;}
		}

        public DataProcessingContainer[] Helpers
        {
            get { return m_Containers; }
        }
            
		public string MethodId
		{
			get
			{
				// Null is returned when there is no container, when the array is empty or when its
				// first element is null; later elements are never consulted.
				if (m_Container != null)
				{
					return m_Container.ti.MethodId;
				}
				else if(m_Containers != null && m_Containers.Length > 0 && m_Containers[0]!=null)
				{
					return m_Containers[0].ti.MethodId;
				}
				return null;
			}
        }

 		public IMethod Method
		{
			get 
			{
				if (m_Container != null)
				{
					return m_Container.method;
				}
				else if(m_Containers != null && m_Containers.Length > 0 && m_Containers[0]!=null)
				{
    				return m_Containers[0].method;            
				}
                return null;
			}
		}

   

        #region IDisposable Members

		public void Dispose()
		{
			// Each reference is nulled after disposal, so a second Dispose call does nothing. The
			// dynamics members and m_RootNode are not disposed here.
			if (m_ReportBuilder!=null)
			{
				m_ReportBuilder.Dispose();
				m_ReportBuilder = null;
			}
			if (m_Presentation!=null)
			{
				m_Presentation.Dispose();
				m_Presentation = null;
			}
			if (m_Container!=null)
			{
				m_Container.Dispose();
				m_Container = null;
			}
            if ( m_Containers != null )
            {
                foreach ( DataProcessingContainer dpc in m_Containers )
                {
                    // Null slots in the array are skipped.
                    if ( dpc != null )
                    {
                        dpc.Dispose();
                    }
                }
                m_Containers = null;
            }
        }

        #endregion
	}
}
