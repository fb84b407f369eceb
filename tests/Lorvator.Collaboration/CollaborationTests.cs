using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using Lorvator.Collaboration;
using Xunit;

namespace Tests.Collaboration
{
    public class CollaborationTests
    {
        [Fact]
        public void AnnotationEventSurvivesDataContractSerialisation()
        {
            var sent = new CollaborationEventArgs
            {
                Command = CollaborationCommand.AnnotationReceived,
                Value = new AnnotationRectangle { width = 40, height = 20, angle = 90, scaleRatio = 1.5 }
            };
            var serializer = new DataContractSerializer(typeof(CollaborationEventArgs));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, sent);
            stream.Position = 0;

            var received = (CollaborationEventArgs)serializer.ReadObject(stream);

            Assert.Equal(CollaborationCommand.AnnotationReceived, received.Command);
            var rectangle = Assert.IsType<AnnotationRectangle>(received.Value);
            Assert.Equal(40, rectangle.width);
            Assert.Equal(90, rectangle.angle);
            Assert.Equal(1.5, rectangle.scaleRatio);
        }

        [Fact]
        public void UnrotateNotesPlusImageTurnsARotatedImageBack()
        {
            // 40x20 with a red top-left corner, turned 90 degrees as the client sends it.
            var rotated = new Bitmap(40, 20);
            using (var g = Graphics.FromImage(rotated))
            {
                g.Clear(Color.White);
                g.FillRectangle(Brushes.Red, 0, 0, 10, 10);
            }
            rotated.RotateFlip(RotateFlipType.Rotate90FlipNone);
            // No stored ratio: the annotation is twice the image, so the ratio comes out as 0.5.
            var annotation = new AnnotationObject { width = 80, height = 40, angle = 90 };

            var image = (Bitmap)Utility.UnrotateNotesPlusImage(annotation, rotated);

            Assert.Equal(new Size(40, 20), image.Size);
            Assert.Equal(Color.Red.ToArgb(), image.GetPixel(3, 3).ToArgb());
            Assert.Equal(Color.White.ToArgb(), image.GetPixel(36, 16).ToArgb());
        }
    }
}
