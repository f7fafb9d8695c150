/*
 * Converts a PageDocument to a SerializedPage and back. Page size and text settings go into one
 * tag-delimited string built by concatenation, while image bitmaps go as byte arrays keyed by
 * entry id through a PageCompressor. Serialize writes the size tag, then one ID_ element per image
 * and per text, and hands the image byte dictionary to the compressor. Deserialize restores the
 * size and the images, then parses only the text sections with ids tle and url. Reading relies on
 * the private Get helpers, which look up a tag by its open and close markers through StringHelper
 * and convert the text they get back.
 */
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Drawing;
using BitmapConversion;
using QnonTRLAmoAwGqaUNr2 = L0qaspL1HvYflJku4fC.QnonTRLAmoAwGqaUNr2;
using System.Drawing.Drawing2D;

public  class PageSerializer {
    
    /// <summary>
    /// Turns bitmaps into byte arrays when serializing and byte arrays back into bitmaps when
    /// deserializing; one instance serves both directions.
    /// </summary>
    public  SYBaujoabptIghLPLAP        Converter = new SYBaujoabptIghLPLAP();

    /// <summary>
    /// Passes content with the open and close markers built from tag to StringHelper.ucOuST4a4m;
    /// GetPoint and GetSize depend on this lookup.
    /// </summary>
    string GetTag (string content,string tag){
        return StringHelper.ucOuST4a4m(content, "<"+tag+">", "</"+tag+">");
    }

    /// <summary>
    /// Convert.ToInt32 throws FormatException when the tag text is not an integer, so one malformed
    /// field aborts the whole parse.
    /// </summary>
    int GetInt (string content,string tag){
        return System.Convert.ToInt32(StringHelper.ucOuST4a4m(content, "<"+tag+">", "</"+tag+">"));
    }
    /// <summary>
    /// Convert.ToSingle parses with the current culture, the same culture that float concatenation
    /// in SerializeFont writes with, so the font size round-trips only when both sides use one
    /// culture.
    /// </summary>
    float GetFloat (string content,string tag){
        return System.Convert.ToSingle(StringHelper.ucOuST4a4m(content, "<"+tag+">", "</"+tag+">"));
    }
    /// <summary>
    /// Expects "X,Y" as SerializeText writes it; empty pieces are dropped and each piece is
    /// trimmed, so "10, 20" gives Point(10,20), while fewer than two pieces throws
    /// IndexOutOfRangeException.
    /// </summary>
    Point GetPoint (string content,string tag){
        string[] parts=GetTag(content, tag).Split(",".ToCharArray() , System.StringSplitOptions.RemoveEmptyEntries);
        
		return new Point(System.Convert.ToInt32(parts[0].Trim()), System.Convert.ToInt32(parts[1].Trim()));
    }
    /// <summary>
    /// Parses the same way as GetPoint, here for the page size that Serialize writes as
    /// "width,height", for example "800,600".
    /// </summary>
    Size GetSize (string content,string tag){
        string[] parts=GetTag(content, tag).Split(",".ToCharArray() , System.StringSplitOptions.RemoveEmptyEntries);
		return new Size(System.Convert.ToInt32(parts[0].Trim()), System.Convert.ToInt32(parts[1].Trim()));
    }
    public  SerializedPage Serialize (PageDocument page){
        SerializedPage result = new SerializedPage();
		
        string xml="";
        // The size tag comes first, with no separator before the first ID_ element that follows
        // it.
        xml+="<尺寸>"+ page.gUGflUaGoR.Width+","+page.gUGflUaGoR.Height+"</尺寸>";
        Dictionary<string,byte[]> images=new Dictionary<string, byte[]>();
		
        // Each image adds only an empty ID_ element to the string; its pixels go as
        // Converter.ToPngBytes output into the images dictionary under the same id.
        foreach(var ios in page.Images) {
            xml+= SerializeReference(ios.Value);
        	// Dictionary.Add throws ArgumentException if two images share an id.
        	images.Add(ios.Value.SXJfCw0cAQ,Converter.ToPngBytes(ios.Value.r0MfQ1R2cP));
        }
        foreach(var ios in page.Texts) {            	
        xml+= SerializeText(ios.Value);
        }
        // All image bytes go to one PageCompressor built with 1, and its result is stored in
        // i8cu3NKR4o, which Deserialize reads back as a byte array.
        PageCompressor compressor=new PageCompressor(1);
        	result.i8cu3NKR4o= compressor.mD8HkyLfCB(images);
        result.UPsuuGaTsn=xml;
        return result;
    }

    /// <summary>
    /// Writes the anchor point as X,Y and the layout mode, then the font and picture blocks, each
    /// in its own ID_ element, and wraps everything in an ID_ element named by the text's id;
    /// ParseText reads these inner tags from that one section.
    /// </summary>
    public string SerializeText (TextEntry text){
    	
                string xml= "";
                	
                		xml+="<排列点>"+text.Yx0tjNHLbN.X+","+text.Yx0tjNHLbN.Y+"</排列点>";
                	
                		xml+="<排列方式>"+text.S1TtvWGq1o+"</排列方式>";
                	{
                		xml+="\r\n"+SerializeFont(text.WkVtXdWi2u);
                	}
                	
                		xml+="\r\n"+SerializePicture(text.F5NtSMIJov);	
                	
                	xml="<ID_"+text.SXJfCw0cAQ+">\r\n"+xml+"\r\n</ID_"+text.SXJfCw0cAQ+">";
                
                
                
                
    	return xml;
    }

    public string SerializeFont (FontData font){
        string xml= "";
                
                
                	{
                		xml+="<字内容>"+font.mmdfI6bGU3+"</字内容>";
                	}
                	
                		xml+="<字文件>"+font.SFdfd5YqrH+"</字文件>";	
                	
                		xml+="<字号>"+font.XiAfAaNjBb+"</字号>";	
                	
                		xml+="<字风>"+font.ythfKYUQ32+"</字风>";	
                	
                		// ToArgb packs the colour into one signed int, so opaque red becomes
                		// -65536; ParseText restores it with Color.FromArgb.
                		xml+="<字色>"+font.mp1fiaw5w4.ToArgb()+"</字色>";
                	
                		xml+="<字间距>"+font.H6WfEFmdAR+"</字间距>";
                	
                		xml+="<字距边>"+font.kKKfyBYmxF+"</字距边>";
                	
                		xml+="<字填充>"+font.XVUf9E4pET+"</字填充>";
                	
                		xml+="<字填充参数>"+font.PEpfamfBAQ+"</字填充参数>";
                	
                	// Uses the font's own id, so the text section holds this as a nested ID_
                	// element.
                	xml="<ID_"+font.SXJfCw0cAQ+">\r\n"+xml+"\r\n</ID_"+font.SXJfCw0cAQ+">";
                
                
                
                
    	return xml;
    }

    public string SerializePicture (PictureData picture){
        string xml="";
                	
                		xml+="<图旋转>"+picture.qddfxVfQha+"</图旋转>";
                	
                		xml+="<图描边>"+picture.n7jfeWY9Pp+"</图描边>";
                	
                		xml+="<图描边色>"+picture.f6bf1DUNIp.ToArgb()+"</图描边色>";
                	
                		xml+="<图投影>"+picture.lCLfLcObgw+"</图投影>";
                	
                		xml+="<图投影色>"+picture.dt1fP1xkgR.ToArgb()+"</图投影色>";
                	
                	xml="<ID_"+picture.SXJfCw0cAQ+">\r\n"+xml+"\r\n</ID_"+picture.SXJfCw0cAQ+">";
                
                
                
                
        return xml;
    }

    /// <summary>
    /// Emits only an empty element, "&lt;ID_x&gt;\r\n\r\n&lt;/ID_x&gt;" for id x, which marks the
    /// entry without carrying any data.
    /// </summary>
    public string SerializeReference (ReferenceData reference){
        string xml= "";
                	
                	xml="<ID_"+reference.SXJfCw0cAQ+">\r\n"+xml+"\r\n</ID_"+reference.SXJfCw0cAQ+">";
                
    	return xml;
    }


    /// <summary>
    /// Restores the size and images fully, but restores only the text sections with id tle or url;
    /// any other texts written by Serialize are not rebuilt.
    /// </summary>
    public PageDocument Deserialize(SerializedPage data){
        PageDocument page = new PageDocument();
        string content=data.UPsuuGaTsn;
        page.gUGflUaGoR=GetSize(content, "尺寸");
        // The cast throws InvalidCastException if i8cu3NKR4o holds anything other than a byte
        // array; each key/value pair yields one image stored under its key.
        foreach(var ios in new QnonTRLAmoAwGqaUNr2((byte[])data.i8cu3NKR4o).phRH6AETlU()) {
        	  ImageEntry image=new ImageEntry();
        		image.SXJfCw0cAQ=ios.Key;
        		image.r0MfQ1R2cP=(Bitmap)Converter.BitmapFromBytes(ios.Value);
        		page.Images.Add(image.SXJfCw0cAQ,image);
        }
        var section=StringHelper.ucOuST4a4m(content, "<ID_tle>","</ID_tle>");
        // A non-empty section means the tag was found; the id is set afterwards because ParseText
        // does not read it.
        if(section!=""){
        TextEntry title=ParseText(section);
        title.SXJfCw0cAQ="tle";
        page.Texts.Add(title.SXJfCw0cAQ,title);
        }
        section=StringHelper.ucOuST4a4m(content, "<ID_url>","</ID_url>");
        if(section!=""){
        TextEntry link=ParseText(section);
        link.SXJfCw0cAQ="url";
        page.Texts.Add(link.SXJfCw0cAQ,link);
        }

    	return page;
    }
    
    /// <summary>
    /// The nested initializers for WkVtXdWi2u and F5NtSMIJov set members on objects that the
    /// TextEntry constructor must already have created, because they create no new ones, so a null
    /// there throws NullReferenceException; every numeric field goes through GetInt or GetFloat, so
    /// a section that lacks a well-formed value throws.
    /// </summary>
    public TextEntry ParseText(string content){//解析文本
    	return new TextEntry{
    		WkVtXdWi2u={
    			mmdfI6bGU3=GetTag(content,"字内容"),
    			SFdfd5YqrH=GetTag(content,"字文件"),
    			XiAfAaNjBb=GetFloat(content,"字号"),
    			ythfKYUQ32=GetInt(content,"字风"),
    			mp1fiaw5w4=Color.FromArgb(GetInt(content, "字色")),
    			H6WfEFmdAR=GetInt(content,"字间距"),
    			kKKfyBYmxF=GetInt(content,"字距边"),
    			XVUf9E4pET=GetInt(content,"字填充"),
				PEpfamfBAQ=GetTag(content,"字填充参数")
			},
    		Yx0tjNHLbN=GetPoint(content, "排列点"),
    		S1TtvWGq1o=GetInt(content,"排列方式"),
    		F5NtSMIJov={
        qddfxVfQha=GetInt(content,"图旋转"),
        n7jfeWY9Pp=GetInt(content,"图描边"),
        f6bf1DUNIp=Color.FromArgb(GetInt(content, "图描边色")),
        lCLfLcObgw=GetInt(content,"图投影"),
        dt1fP1xkgR=Color.FromArgb(GetInt(content, "图投影色"))
        	}
        };
    }
}
