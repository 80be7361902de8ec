using System;

namespace AlsaVo
{
    /**
     *	\class		NOEWidgetException
     *	\brief		This class handles Widget Exception
     *	\details	Its aim is to provide Exception from NOEWidget managing.
     */
    public class NOEWidgetException : ApplicationException
    {
        /**
         *	\brief		Construtor
         *	\details	Construtor.
         *  \param [in] __message Exception to be returned
         *                                  
         */ 
        public NOEWidgetException(string __message)
            : base(__message)
        {
        }
    }
}
