/*
 * Keeps the list of presentations built from data processing results and ties them to a
 * presentation tree control. Add and AddDynamic create and register presentations, Remove and
 * RemoveAll dispose them and clean their root nodes out of the tree, and Find maps any tree node
 * back to the presentation whose node tree contains it.
 */
using System;
using System.Collections.Generic;

using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using TorreNia.LanveMex.methods.core.presentation.script;
using TorreNia.LanveMex.methods.core.processing;
using TorreNia.LanveMex.methods.core.presentation.script.repository;

namespace TorreNia.LanveMex.shell.physio.common.workspace
{
    public class PresentationsContainer
    {
        private List<Presentation> m_Presentations = new List<Presentation>();

        /// <summary>
        /// Must be set before Remove is called on a presentation that has a root node, since Remove
        /// cleans that node through this control.
        /// </summary>
        public PresentationTreeCtrl m_PresentationTree;

        /// <summary>
        /// Создаёт и добавляет новое Отображение по результатам обработки БЕГО.
        /// </summary>
        /// <param name="helper"></param>
        /// <returns>Существующее или новое Отображение.</returns>
        public Presentation Add(DataProcessingContainer helper)
        {
            Presentation presentation = Presentation.Create(helper);

            // Without a method or a processor the new presentation is not added to the list and
            // null is returned.
            if (helper.method == null)
                return null;
            if (helper.processor == null)
                return null;

            m_Presentations.Add(presentation);
            return presentation;
        }

        /// <summary>
        /// Создаёт и добавляет новое Динамическое Отображение по результатам обработки
        /// массива БЕГов.
        /// </summary>
        /// <param name="helpers">Массив результатов обработки БЕГов одной и той же методики.</param>
        /// <returns>Существующее или новое Отображение.</returns>
        public Presentation AddDynamic(DataProcessingContainer[] helpers)
        {
            string id = null;
            // Every helper must be non-null and carry the same MethodId as the first one; an empty
            // array passes these checks and is handed to Presentation.Create as it is.
            foreach(DataProcessingContainer h in helpers)
            {
                if (h == null) throw new ArgumentException("None of helpers must be null", "helpers");

                if (id == null) { id = h.ti.MethodId; continue; }
                if (h.ti.MethodId != id) throw new ArgumentException("All helpers must contain results for the same method!", "helpers");
            }

            Presentation p = Presentation.Create(helpers);
            m_Presentations.Add(p);

            return p;
        }

        public int Count
        {
            get
            {
                return m_Presentations.Count;
            }
        }

        public void Remove(Presentation presentation)
        {
            // The presentation is disposed first, then its root node is cleaned from the tree, and
            // only then is it dropped from the list.
            presentation.Dispose();

            if (presentation.m_RootNode != null)
                m_PresentationTree.Clean(presentation.m_RootNode);

            m_Presentations.Remove(presentation);
        }

        /// <summary>
        /// Удалить лишь Отображения, но не удаляет связанных объектов.
        /// </summary>
        public void RemoveAll()
        {
            // Always removes the first item through Remove, so each presentation is disposed and
            // cleaned from the tree as the list shrinks to zero.
            while(m_Presentations.Count != 0)
            {
                Remove(m_Presentations[0]);
            }
        }

        public Presentation Find(IPresentationTreeNode theNode)
        {
            foreach (Presentation p in m_Presentations)
            {
                if (p.m_RootNode == theNode) return p;
                // The root node is compared by reference first, then its whole subtree is searched
                // depth-first; the first presentation in list order that holds the node is
                // returned.
                if (RecursiveFindInSubNodes(theNode, p.m_RootNode) == true) return p;
            }
            return null;
        }

        public bool RecursiveFindInSubNodes(IPresentationTreeNode theNode, IPresentationTreeNode upNode)
        {
            // A null start node yields false, which also covers presentations that have no root
            // node.
            if (upNode != null)
            {
                foreach (IPresentationTreeNode node in upNode.SubNodes)
                {
                    if (node == theNode) return true;
                    if (RecursiveFindInSubNodes(theNode, node) == true) return true;
                }
            }

            return false;
        }
    }
}
