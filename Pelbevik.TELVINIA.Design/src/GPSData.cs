/*
 * Declares a class with four parse methods that take a sentence string, do nothing with it and
 * return nothing; the class has no fields, so calling them changes no state.
 */
using System;

namespace Pelbevik.TELVINIA
{
    public class GPSData
    {
        public void GSA_Parse(String Data)
        { 
        }
    
        public void GSV_Parse(String Data)
        {
        }

        public void GGA_Parse(String Data)
        {
        }

        public void RMC_Parse(String Data)
        {
        }
    
    }
}
