/*
 * Works out which VCL graphic class can load the picture held in a blob field, and registers the
 * two custom field classes for the life of the program. The static constructor first forces the
 * class constructors of the VCL units it depends on to run. It then queues Finalization as an exit
 * procedure and calls XDBFields to register TXBlobField and TXGraphicField. At exit, Finalization
 * unregisters the same two classes. FieldGraphicClass opens a read-only blob stream and reads only
 * the leading header bytes to choose a class.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.IO;
using Borland.Vcl;
using Borland.Vcl.Graphics;
using Borland.Vcl.Classes;
using Borland.Vcl.Db;
using Borland.Vcl.Menus;
using Borland.Vcl.Controls;
using Borland.Vcl.Forms;
using Borland.Delphi.System;

namespace XDBFields
{
    public class Unit
    {
        internal static string Copyright = "X-DBGrid Component 3.5 Trial (c) 1999-2005 Sample Soft, Jan Nowak";

        /// <summary>
        /// Forces the dependent units to initialise before the classes are registered. Finalization
        /// is queued here so that every RegisterClass in XDBFields is paired with an
        /// UnRegisterClass at exit.
        /// </summary>
        static Unit()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.System.Unit).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Classes.Unit).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Db.Unit).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Graphics.Unit).TypeHandle);
            Borland.Delphi.System.Unit.AddExitProc(new _FinalizeHandler(Finalization));
            XDBFields();
        }

        /// <summary>
        /// Returns null when the field is null, is not a blob, is too short to hold more than one
        /// header, or starts with none of the recognised values. Otherwise it returns the matching
        /// graphic class. The stream is always freed.
        /// </summary>
        public unsafe static TGraphicClass FieldGraphicClass(TField Field)
        {
            TGraphicHeader Header = default(TGraphicHeader);
            TStream Stream;
            TGraphicClass Result = null;
            if ((Field != null) && Field.IsBlob() && (Unit.Copyright != ""))
            {
                Stream = Field.DataSet.CreateBlobStream(Field, TBlobStreamMode.bmRead);
                try
                {
                    // The stream must be longer than one header before the three fields (2 + 2 + 4
                    // bytes) are read.
                    if (Stream.Size > sizeof(TGraphicHeader))
                    {
                        Stream.Read(ref Header.Count, 2);
                        Stream.Read(ref Header.HType, 2);
                        Stream.Read(ref Header.Size, 4);
                        // A first header with Count 1 and HType 256 is treated as a prefix. When
                        // the stream holds more than two headers, the second header is read and
                        // matched instead, and the position is moved back to just after the first
                        // one. Any other first header is matched as it stands.
                        if ((Header.Count == 1) && (Header.HType == 256))
                        {
                            if (Stream.Size > 2 * sizeof(TGraphicHeader))
                            {
                                long Position = Stream.Position;
                                Stream.Read(ref Header.Count, 2);
                                Stream.Read(ref Header.HType, 2);
                                Stream.Read(ref Header.Size, 4);
                                Stream.Position = Position;
                            }
                        }
                        else Stream.Position = 0;
                        // This Count value is checked on its own, before HType is combined in.
                        if (Header.Count == 0x4D42)
                            Result = TBitmap.TBitmapClass;
                        else switch ((uint)(Header.HType << 16) + Header.Count)
                            {
                                case 0x00010000:
                                    Result = TIcon.TIconClass;
                                    break;
                                case 0x9AC6CDD7:
                                    Result = TMetafile.TMetafileClass;
                                    break;
                                case 0xE0FFD8FF:
                                    Result = TBitmap.TBitmapClass;
                                    break;
                                case 0xE1FFD8FF:
                                    Result = TBitmap.TBitmapClass;
                                    break;
                                case 0x38464947:
                                    Result = TBitmap.TBitmapClass;
                                    break;
                                case 0x474E5089:
                                    Result = TBitmap.TBitmapClass;
                                    break;
                                case 0x002A4949:
                                    Result = TBitmap.TBitmapClass;
                                    break;
                                case 0x2A004D4D:
                                    Result = TBitmap.TBitmapClass;
                                    break;
                            }
                    }
                }
                finally 
                {
                    Stream.Free();
                }
            }
            return Result;
        }

        /// <summary>
        /// Runs at exit through the procedure queued by the static constructor, and undoes what
        /// XDBFields registered.
        /// </summary>
        public static void Finalization()
        {
            Borland.Vcl.Classes.Unit.UnRegisterClass(TXBlobField.TXBlobFieldClass);
            Borland.Vcl.Classes.Unit.UnRegisterClass(TXGraphicField.TXGraphicFieldClass);
        }

        /// <summary>
        /// Registers both field classes by class reference, so they can be looked up when streamed.
        /// </summary>
        public static void XDBFields()
        {
            Borland.Vcl.Classes.Unit.RegisterClass(TXBlobField.TXBlobFieldClass);
            Borland.Vcl.Classes.Unit.RegisterClass(TXGraphicField.TXGraphicFieldClass);
        }
    }
}
