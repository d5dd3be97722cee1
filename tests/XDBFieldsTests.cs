using Borland.Vcl.Classes;
using Borland.Vcl.Db;
using Borland.Vcl.DBClient;
using Borland.Vcl.Graphics;
using XDBFields;
using Xunit;

namespace Tests
{
    // F1: the field classes are registered by class name; FieldGraphicClass tells a blob's graphic class from its header.
    public class XDBFieldsTests
    {
        // A dataset with a string field and a TXGraphicField made through its registered class.
        static TClientDataSet Data(out TField Picture)
        {
            // Runs the unit's class constructor so its classes are registered before FindClass
            // looks one up by name.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBFields.Unit).TypeHandle);
            var data = new TClientDataSet(null);
            data.FieldDefs.Add("Name", TFieldType.ftString, 10);
            data.FieldDefs.Add("Picture", TFieldType.ftGraphic);
            // Made through the registered class and attached to the dataset before CreateDataSet.
            Picture = (TField)((TComponentClass)Borland.Vcl.Classes.Unit.FindClass("TXGraphicField")).Create(data);
            Picture.FieldName = "Picture";
            Picture.DataSet = data;
            data.CreateDataSet();
            return data;
        }

        static void Append(TClientDataSet Data, TField Picture, byte[] Bytes)
        {
            Data.Append();
            // Written through a blob stream that is freed before Post, so the bytes are in the
            // posted record.
            TStream s = Data.CreateBlobStream(Picture, TBlobStreamMode.bmWrite);
            s.Write(Bytes, 0, Bytes.Length);
            s.Free();
            Data.Post();
        }

        [Fact]
        public void FieldGraphicClass_TellsABitmapInARegisteredGraphicField()
        {
            TClientDataSet data = Data(out TField picture);
            Assert.Same(TXBlobField.TXBlobFieldClass, Borland.Vcl.Classes.Unit.GetClass("TXBlobField"));
            var bitmap = new TBitmap { Width = 4, Height = 3 };
            var ms = new TMemoryStream();
            bitmap.SaveToStream(ms);
            // The stream's buffer can be longer than its data, so only Size bytes are stored.
            Append(data, picture, ms.Memory[..(int)ms.Size]);
            Assert.Same(TBitmap.StaticClass, XDBFields.Unit.FieldGraphicClass(picture));
        }

        [Fact]
        public void FieldGraphicClass_IsNullForNoFieldNonBlobNullShortOrUnknownData()
        {
            TClientDataSet data = Data(out TField picture);
            // An empty blob gives null like a missing field or a non-blob one.
            Append(data, picture, new byte[0]);
            Assert.Null(XDBFields.Unit.FieldGraphicClass(null));
            Assert.Null(XDBFields.Unit.FieldGraphicClass(data.FieldByName("Name")));
            Assert.Null(XDBFields.Unit.FieldGraphicClass(picture));
            // Eight bytes are too short to tell a graphic class from.
            Append(data, picture, new byte[] { 0x42, 0x4D, 0, 0, 0, 0, 0, 0 });
            Assert.Null(XDBFields.Unit.FieldGraphicClass(picture));
            // Bytes that match no known header.
            Append(data, picture, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 });
            Assert.Null(XDBFields.Unit.FieldGraphicClass(picture));
        }
    }
}
