/*
 * Plain data holders for a stream entry, a tweet and a video's metadata. Their constructors set
 * starting values, such as empty strings and empty lists.
 */
using System.Collections.Generic;
using System;
public class StreamVideo
{
    public string m_kID;
    public string m_kName;
    public string m_kText;
    public string m_kUserPic;

    /// <summary>
    /// m_kName and m_kUserPic are not set here, so they start as null.
    /// </summary>
    public StreamVideo()
    {
        m_kID = "";
        m_kText = "";
    }
}


public class Tweet
{
    public string m_kID;
    public string m_kCreated;
    public string m_kUserName;
    public string m_kScreenName;
    public string m_kText;
    public string m_kUserPic;
    public bool m_bLiked;

    public int m_iRetweetCount;
    public int m_iLikeCount;

    public List<string> m_akPhotos;
    public List<string> m_akAnimatedGifs;
    public List<string> m_akVideos;

    /// <summary>
    /// The media lists start empty rather than null, and the two counts start at the default 0.
    /// </summary>
    public Tweet()
    {
        m_kID = "";
        m_kText = "";
        m_bLiked = false;

        m_akPhotos = new List<string>();
        m_akAnimatedGifs = new List<string>();
        m_akVideos = new List<string>();
    }
}

public class TangoYoutubeVideo
{
    public string m_kVideoId;
    public string m_kChannelId;
    public string m_kName;
    public string m_kDescription;
    public string m_kChannelName;
    public int m_iNumberOfViews;
    public DateTimeOffset m_kRelease;
    public int m_iNumberOfLikes;
    public int m_iNumberOfDislikes;

    public string m_kThumbnail;

    public TangoYoutubeVideo()
    {
        m_kVideoId = "";
        m_kChannelId = "";
        m_kName = "";
        m_kDescription = "";
        m_kChannelName = "";
        m_iNumberOfViews = 0;
        // Current local time, converted to a DateTimeOffset.
        m_kRelease = DateTime.Now;
        m_iNumberOfLikes = 0;
        m_iNumberOfDislikes = 0;

        m_kThumbnail = "";
    }
}
