/* Stand-in for FTDI's native D2XX driver (FTD2XX.DLL): ComUtilV1.FindComs only checks that it loads before it lists
   FTDI devices, which the FTD2XX_NET stand-in (stubs/Vendor) then reaches over TCP. Built as a library named FTD2XX.DLL. */
