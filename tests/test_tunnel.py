import shutil
import socket
import subprocess
import threading
import time


def start(tmp_path, mode, port="10009"):
    app = shutil.copytree("bin/Debug/net10.0", tmp_path / "app")
    config = app / "SoSTunnel.dll.config"
    config.write_text(config.read_text().replace('value="Both"', f'value="{mode}"').replace("10009", port))
    proc = subprocess.Popen(["dotnet", "SoSTunnel.dll"], cwd=app, stdin=subprocess.PIPE, stdout=subprocess.PIPE, text=True)
    time.sleep(3)
    return proc


def upper_once(server):
    conn = server.accept()[0]
    conn.sendall(conn.recv(4096).upper())


def test_unknown_mode_is_fatal(tmp_path):
    assert "Unknown value of 'TunnelMode' enum: 7" in start(tmp_path, 7).communicate(timeout=30)[0]


def test_failed_tunnel_is_fatal(tmp_path):
    assert "Fatal" in start(tmp_path, "PaxPosTunnel", "x").communicate(timeout=30)[0]


def test_both_tunnels_relay_and_log_until_enter(tmp_path):
    for port in 9001, 10010:
        threading.Thread(target=upper_once, args=(socket.create_server(("localhost", port)),), daemon=True).start()
    proc = start(tmp_path, "Both")
    for port in 9000, 10009:
        with socket.create_connection(("localhost", port)) as client:
            client.sendall(b"ping")
            assert client.recv(4096) == b"PING"
    assert "Exiting..." in proc.communicate("\n", timeout=30)[0]
    assert "PaxPos < 50-49-4E-47" in (tmp_path / "app/data.log").read_text()
