using System;
using MELNOVO.DigitalFactory.Model;
using VROD=MELNOVO.CDMS.Server;
using RDBDATA = MELNOVO.CDMS.Server.RealDbConfigure;
using MELNOVO.CDMS.Server;

namespace MELNOVO.DigitalFactory.CDMS
{
    partial class CDoc: IDisposable
    {
        private  VROD.Doc m_Doc;
        public VROD.FTPFactory ftp = null;
        public string workFolder = null;

        public bool bIsUseRemoting;		//是否采用 remoting		

        public unsafe CFile* pFile;

        public CDoc()
        {
            // Remoting stays off unless a caller sets this field.
            bIsUseRemoting = false;
        }

        private void CloseFtp()
        {
            // ftp stays null until a caller assigns it, so disposing an instance that never
            // connected does nothing.
            if (ftp != null)
                ftp.close();
        }
        
        public bool DownLoad(string localFilePath, enDownLoadType downloadType)
        {
            // Shorthand that passes 0 as the third argument of the full overload.
            return DownLoad(localFilePath, downloadType, 0);
        }

        private bool DownLoadRefDoc(VROD.Doc refDoc,string localDir)
        {
            bool bRet = false;

            return bRet;
        }

        /// <summary>
        /// Dispose(bool disposing) executes in two distinct scenarios. 
        /// If disposing equals true, the method has been called directly 
        /// or indirectly by a user's code. Managed and unmanaged resources 
        /// can be disposed. 
        /// If disposing equals false, the method has been called by the 
        /// runtime from inside the finalizer and you should not reference 
        /// other objects. Only unmanaged resources can be disposed. 
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            //Cleanup
            if (disposing)
            {
                // The file-transfer connection is a managed object, so it is closed only when
                // Dispose is called from user code, never on the finalizer path.
                CloseFtp();
            }
        }
        /// <summary>
        /// Implement IDisposable. 
        /// Do not make this method virtual. 
        /// A derived class should not be able to override this method.
        /// </summary>
        public void  Dispose()
        {
            Dispose (true);
        // Take yourself off the Finalization queue 
        // to prevent finalization code from executing a second time.
        GC.SuppressFinalize (this);
        }
    }
}
