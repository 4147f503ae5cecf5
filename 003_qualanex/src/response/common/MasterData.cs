/*
 * Serializable bundle of entity tables, each sent as a list of rows, covering cards, voices,
 * avatar members and levels, items, player levels, music, movies, tips, achievements, avatar
 * parts, live places and terms, under one groupVersion number.
 */
using qualanex.entity;
using System;
using System.Collections.Generic;
namespace qualanex.response.common
{
    [Serializable]
    public class MasterData
    {
        private const long serialVersionUID = 1L;
        /// <summary>
        /// Version number for this whole group of tables.
        /// </summary>
        public int groupVersion;
        /// <summary>
        /// List fields default to null, so a table that is not sent stays null rather than empty.
        /// </summary>
        public List<MasterResource> masterResourceList;
        public List<Card> cardList;
        public List<CardVoice> cardVoiceList;
        public List<AvatarMember> avatarMemberList;
        public List<AvatarMemberLv> avatarMemberLvList;
        public List<Item> itemList;
        public List<PlayerLv> playerLvList;
        public List<Music> musicList;
        public List<Movie> movieList;
        public List<Tips> tipsList;
        public List<Achievement> achievementList;
        public List<AvatarParts> avatarPartsList;
        public List<LivePlace> livePlaceList;
        public List<Terms> termsList;
    }
}
