/*
 * Holds one user function block taken from a library: its name, its model, its diagram and a CRC
 * of the model, all fixed at construction. Disposing it disposes the Store of the model and of the
 * diagram and then drops both references. After that, Model and Diagram return null. UserFbLibrary
 * disposes each of these objects when it is itself disposed.
 */
using System;

using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling
{
    public class LibraryUserFbData : IDisposable
    {
        private string mName;
        private SafetyApplication mModel;
        private SafetyApplicationLanguageDiagram mDiagram;
        private uint mModelCrc;

        public string Name
        {
            get
            {
                return mName;
            }
        }

        public SafetyApplication Model
        {
            get
            {
                return mModel;
            }
        }

        public SafetyApplicationLanguageDiagram Diagram
        {
            get
            {
                return mDiagram;
            }
        }

        public uint ModelCrc
        {
            get
            {
                return mModelCrc;
            }
        }

        public LibraryUserFbData(string name, SafetyApplication model, SafetyApplicationLanguageDiagram diagram, uint modelCrc)
        {
            mName = name;
            mModel = model;
            mDiagram = diagram;
            mModelCrc = modelCrc;
        }

        /// <summary>
        /// Dispose is the only caller and it passes true, so the work is always done on that path.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(mModel != null)
                {
                    // The Disposed check skips a Store that is already released, including one the
                    // model and diagram might share.
                    if(mModel.Store != null && !mModel.Store.Disposed)
                    {
                        mModel.Store.Dispose();
                    }
                    // Clearing the field makes a second Dispose call skip the model entirely.
                    mModel = null;
                }
                if (mDiagram != null)
                {
                    if (mDiagram.Store != null && !mDiagram.Store.Disposed)
                    {
                        mDiagram.Store.Dispose();
                    }
                    mDiagram = null;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
    
}
