using System.Collections.Generic;
using BrareNia.Attachment;

namespace BrareNia
{
    internal static class FindDoubleFaceAttachmentMaxWidth
    {
        /// <summary>
        /// The largest Specification.Width among the attachments, 0 for none.
        /// </summary>
        public static int FindMaxWidth(List<DoubleFaceAttachment> attachments)
        {
            int result = 0;
            foreach (DoubleFaceAttachment attachment in attachments)
            {
                // Attachments with no Specification are skipped. Widths of zero or less never beat
                // the starting 0, so the result is never negative.
                if (attachment.Specification != null && attachment.Specification.Width > result)
                    result = attachment.Specification.Width;
            }
            return result;
        }
    }
}
