/*
 * Callbacks for finished downloads, passed file metadata or an AssetBundle, plus a touch-phase
 * enum ending in a count member.
 */
using UnityEngine;

namespace prironor.io {
    public interface ImtDownloadListener {
        void OnDownloadDone(BelvevexFileMeta meta);
    }

    public interface ImtAssetDownloadListener {
        void OnDownloadDone(AssetBundle assetBundle);
    }

    public enum eTouchPhase {
        none = 0,
        began,
        down,
        ended,
        num,
    }
}
